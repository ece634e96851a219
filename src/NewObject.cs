/*
 * Unity ScriptableObject asset holding a cost and three text fields.
 */
using UnityEngine;

[System.Serializable]
public class NewObject : ScriptableObject {

    /// <summary>
    /// Defaults to zero; the shown code enforces no range.
    /// </summary>
    public float COST;
    public string ID = "KEY";
    public string NAME = "TITLE";
    public string DES = "DESCRIPTION";

}
