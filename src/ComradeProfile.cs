/*
 * Serialized game data. A ScriptableObject holds character profiles, a shared prefab, male and
 * female materials, and per-country info. Each country lists dialogue pools for the stages of a
 * call, and each Dialogue pairs an audio clip with its text.
 */
using UnityEngine;

public class ComradeProfiles : ScriptableObject
{

    public ComradeProfile[] profiles;

    [Header("Generic Info")]
    public GameObject ComradePrefab;

    public Material MaleMaterial;
    public Material FemaleMaterial;

    /// <summary>
    /// Starts with four empty slots.
    /// </summary>
    public CountryInfo[] Countries = new CountryInfo[4];


}

[System.Serializable]
public class ComradeProfile
{

    public string name;
    public bool male = true;
    public Color color;

    public Country _Origin;
  

    public Dialogue LeadInHint;
    public Dialogue MainHint;
    public string HintText;
    

}


[System.Serializable]
public class CountryInfo
{
    public Country _Origin;
    public Font CountryFont;
    
    public Dialogue[] Hello;
    public Dialogue[] Introduction;
    public Dialogue[] FollowUp1;
    public Dialogue[] FollowUp2;
    public Dialogue[] SignOff;
}

[System.Serializable]
public class Dialogue
{
    public AudioClip clip;
    public string text;
}
