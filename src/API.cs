/*
 * Static fields shared across components and scenes: the logged-in user and its JSON, role, level,
 * level times, owned adventurers, selected adventurer, last operation and return codes, and UI
 * flags.
 */
using Common;
using Common.Model;
using UnityEngine;

public class API : MonoBehaviour
{
    public static Game game;

    public static int count = 0;

    public static Adventurer adventurer = Adventurer.Happy;

    public static ReturnCode returnCode = ReturnCode.Failed;
    public static OperationCode operationCode = OperationCode.defaut;

    public static Common.Model.User user;
    public static string userJson;

    public static Role role;

    public static Level level;

    public static LevelTime levelTime;

    public static Common.Model.Adventurer ownedAdventurers;

    public static bool showAnnouncement = true;

    public static bool rename = false;
}
