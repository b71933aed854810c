using UnityEngine;

/// <summary>
/// PersistentPlayerData enthält Informationen, die über die gesamte Spielzeit
/// gültig bleiben.
/// </summary>
public class PersistentPlayerData : PersistentSingletonMonoBehaviour<PersistentPlayerData> { }
