// Stand-in for Unity's Fisheye and Bloom image effects: they hold their settings; nothing is rendered.

public class Fisheye : UnityEngine.MonoBehaviour
{
    public float strengthX;
    public float strengthY;
}

public class Bloom : UnityEngine.MonoBehaviour
{
    public float bloomIntensity;
}
