/*
 * The switchboard, and the part that hands the game data on. At start it spawns one comrade per
 * profile into a room, gives each line a profile and its country's font, and runs each call
 * through its stages: a random Hello and Introduction, the profile's LeadInHint and MainHint, then
 * a random FollowUp1, FollowUp2 and SignOff. Each stage lasts its clip's length, and the comrade
 * stays at the phone for the whole call. A line without a profile, or whose call has ended,
 * carries the dead line. AttachJackToLine and DetachJack move the jack between a line's pin and its rest.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class SwitchBoard : MonoBehaviour
{
    public static SwitchBoard Instance;

    public ComradeProfiles Data;
    public PhoneLinePin[] Lines;
    public Room[] Rooms;
    public Transform Jack, JackRest;

    void Awake() {
        Instance = this;
    }

    void Start() {
        foreach (PhoneLinePin line in Lines) {
            SetDead(line);
        }

        for (int i = 0; i < Data.profiles.Length; i++) {
            Comrade comrade = Spawn(Data.profiles[i], Rooms[i % Rooms.Length]);
            if (i < Lines.Length) {
                StartCoroutine(Call(Lines[i], Data.profiles[i], comrade));
            }
        }
    }

    Comrade Spawn(ComradeProfile profile, Room room) {
        Comrade comrade = Instantiate(Data.ComradePrefab).GetComponent<Comrade>();
        comrade.name = profile.name;
        comrade.myRoom = room;
        comrade.transform.position = room.GetRandomRoomPos();
        comrade.SetUp(profile.male ? Data.MaleMaterial : Data.FemaleMaterial, profile.color);
        return comrade;
    }

    IEnumerator Call(PhoneLinePin line, ComradeProfile profile, Comrade comrade) {
        CountryInfo country = System.Array.Find(Data.Countries, c => c._Origin == profile._Origin);
        line._myProfile = profile;
        line._myFont = country.CountryFont;

        Dialogue[] stages = {
            Pick(country.Hello), Pick(country.Introduction), profile.LeadInHint, profile.MainHint,
            Pick(country.FollowUp1), Pick(country.FollowUp2), Pick(country.SignOff)
        };
        comrade.OnPhone(stages.Sum(stage => stage.clip.length));
        foreach (Dialogue stage in stages) {
            line.phoneLoop = stage.clip;
            line.lineLoop = stage.text;
            line.UpdatePhoneLoop();
            yield return new WaitForSeconds(stage.clip.length);
        }

        SetDead(line);
        line.UpdatePhoneLoop();
    }

    Dialogue Pick(Dialogue[] pool) {
        return pool[Random.Range(0, pool.Length)];
    }

    void SetDead(PhoneLinePin line) {
        line.phoneLoop = line.deadLine;
        line.lineLoop = line.deadText;
        line._myFont = line.deadFont;
    }

    public void AttachJackToLine(PhoneLinePin line) {
        LeanTween.move(Jack.gameObject, line.transform, 0.2f);
    }

    public void DetachJack() {
        LeanTween.move(Jack.gameObject, JackRest, 0.2f);
    }
}
