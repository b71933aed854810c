// Stand-in for Unity's WWW and WWWForm: a real HTTP POST of the form's fields. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    public class WWW
    {
        private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });

        private Task request;

        public string text { get; private set; }
        public string error { get; private set; }

        public bool isDone { get { return request.IsCompleted; } }

        public WWW(string url, WWWForm form)
        {
            text = "";
            request = Post(url, form);
        }

        private async Task Post(string url, WWWForm form)
        {
            try
            {
                using (HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields)))
                {
                    text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }
}
