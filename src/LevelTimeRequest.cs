/*
 * Syncs the player's level-time record with the server and fills a leaderboard of Text elements.
 * Add, Select and Update replies store a LevelTime in the shared API.levelTime field. A SelectAll
 * reply carries a map from player name to a pipe-separated string of six numbers. The handler
 * splits each string into per-stat dictionaries, sorts the entries by the first number, highest
 * first, and writes up to 200 rows into the texts array. GetLevelTimeAll is the call that triggers
 * that path.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using Common.Model;
using Common.Tools;
using LitJson;
using Common;
using System.Linq;
using UnityEngine.UI;
using System;

public class LevelTimeRequest : Request
{
    /// <summary>
    /// The leaderboard rows, filled in order from index 0. Each row shown needs a Text at its
    /// index.
    /// </summary>
    public Text[] texts;

    public LevelTimeRequest()
    {
    }
    public override void DefaultRequest()
    {
    }

    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        switch ((OperationCode)operationResponse.OperationCode)
        {
            case OperationCode.LevelTime:
                switch (operationResponse.Parameters.GetParameter<SubCode>(ParameterCode.SubCode, false))
                {
                    case SubCode.Add:
                        API.levelTime = operationResponse.Parameters.GetParameter<LevelTime>(ParameterCode.levelTime, true);
                        break;
                    case SubCode.Select:
                        API.levelTime = operationResponse.Parameters.GetParameter<LevelTime>(ParameterCode.levelTime, true);
                        break;
                    case SubCode.SelectAll:
                        // One dictionary per stat, all keyed by player name. The server's map
                        // cannot repeat a key, so none of the Add calls below meet a duplicate.
                        Dictionary<string, double> dictTime = new Dictionary<string, double>();
                        Dictionary<string, double> dictHealth = new Dictionary<string, double>();
                        Dictionary<string, double> dictStrikingValue = new Dictionary<string, double>();
                        Dictionary<string, double> dictComboRate = new Dictionary<string, double>();
                        Dictionary<string, double> dictContinueKill = new Dictionary<string, double>();
                        Dictionary<string, double> dictRank = new Dictionary<string, double>();
                        Dictionary<string, string> par = operationResponse.Parameters.GetParameter<Dictionary<string, string>>(ParameterCode.levelTime, true);
                        foreach (var item in par)
                        {
                            string[] strs = item.Value.Split('|');
                            dictTime.Add(item.Key, Convert.ToDouble(strs[0]));
                            dictHealth.Add(item.Key, Convert.ToDouble(strs[1]));
                            dictStrikingValue.Add(item.Key, Convert.ToDouble(strs[2]));
                            dictComboRate.Add(item.Key, Convert.ToDouble(strs[3]));
                            dictContinueKill.Add(item.Key, Convert.ToDouble(strs[4]));
                            dictRank.Add(item.Key, Convert.ToDouble(strs[5]));
                        }
                        List<KeyValuePair<string, double>> rankList = dictRank.ToList<KeyValuePair<string, double>>();
                        rankList.Sort((pair1, pair2) => pair1.Value.CompareTo(pair2.Value));
                        List<KeyValuePair<string, double>> weightList = dictTime.ToList<KeyValuePair<string, double>>();
                        // Descending order: times 40, 55 and 30 for players a, b and c give the
                        // order b, a, c.
                        weightList.Sort((pair1, pair2) => pair2.Value.CompareTo(pair1.Value));
                        // The row count is the smaller of the entry count and 200. With 3 entries,
                        // only texts[0] to texts[2] are written, and rows left from an earlier
                        // fill stay as they were.
                        for (int i = 0; i < weightList.Count && i<200; i++)
                        {
                            // The top three rows hold only "name|value". From the fourth row on,
                            // the text is prefixed with padding and the 1-based place, so i = 3
                            // shows "4" before the name.
                            if (i < 3)
                            {
                                texts[i].text = weightList[i].Key + "|" + weightList[i].Value;
                            }
                            else
                            {
                                texts[i].text = "   " + (i+1) + "                    " + weightList[i].Key + "|" + weightList[i].Value;
                            }
                        }
                        break;
                    case SubCode.Update:
                        API.levelTime = operationResponse.Parameters.GetParameter<LevelTime>(ParameterCode.levelTime, true);
                        break;
                }
                break;
        }
    }
    public void AddLevelTime(LevelTime levelTime)
    {
        Dictionary<byte, object> d = new Dictionary<byte, object>();
        d.Add((byte)ParameterCode.SubCode, SubCode.Add);
        d.Add((byte)ParameterCode.levelTime, JsonMapper.ToJson(levelTime));
        PhotonEngine.Instance.SendRequest(OpCode, d);
    }
    public void GetLevelTime()
    {
        Dictionary<byte, object> d = new Dictionary<byte, object>();
        d.Add((byte)ParameterCode.SubCode, SubCode.Select);
        PhotonEngine.Instance.SendRequest(OpCode, d);
    }
    public void GetLevelTimeAll()
    {
        Dictionary<byte, object> d = new Dictionary<byte, object>();
        d.Add((byte)ParameterCode.SubCode, SubCode.SelectAll);
        PhotonEngine.Instance.SendRequest(OpCode, d);
    }
    public void UpdateLevelTime(LevelTime levelTime)
    {
        Dictionary<byte, object> d = new Dictionary<byte, object>();
        d.Add((byte)ParameterCode.levelTime, JsonMapper.ToJson(levelTime));
        // The Update sub code is passed as a separate SendRequest argument and is not put in the
        // dictionary.
        PhotonEngine.Instance.SendRequest(OpCode, SubCode.Update, d);
    }
}
