/*
 * Extends the core data list's deserialization with a unit's poses and expressions, each kept in a
 * dictionary keyed by name. Deserialize runs the base step, then checks every child of the given
 * JSON for pose and expression arrays under a long or short key, and hands each array to a helper
 * that builds and stores its entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitData : CoreDataList
{
    public Dictionary<string, Pose> dictPoses;
    public Dictionary<string, Exp> dictExps;
 
    public UnitData()
    {

    }

    public override void Deserialize (JSONObject jsonObject)
    {
        base.Deserialize(jsonObject);

        // Poses
        dictPoses = new Dictionary<string, Pose>();
        // Both keys are checked on every child, so all the arrays found are merged; a repeated
        // name keeps the entry read last.
        foreach (JSONObject obj in jsonObject)
        {
            if(obj["poses"] != null)
            {
                DeserializePoses(obj["poses"]);
            }
            if(obj["p"] != null)
            {
                DeserializePoses(obj["p"]);
            }
        }

        // Exps
        dictExps = new Dictionary<string, Exp>();
        foreach (JSONObject obj in jsonObject)
        {
            if (obj["exps"] != null)
            {
                DeserializeExps(obj["exps"]);
            }
            if (obj["e"] != null)
            {
                DeserializeExps(obj["e"]);
            }
        }
    }

    private void DeserializePoses (JSONObject jsonObject)
    {
        foreach (JSONObject item in jsonObject)
        {
            Pose pose = new Pose();
            pose.Deserialize(item);
            dictPoses[pose.name] = pose;
        }
    }

    private void DeserializeExps (JSONObject jsonObject)
    {
        // The check covers only this array; without a neutral entry here, a default with neutral
        // brows, eyes and mouth is stored, replacing any earlier neutral.
        bool haveNeutral = false;
        foreach (JSONObject item in jsonObject)
        {
            Exp exp = new Exp();
            exp.Deserialize(item);
            dictExps[exp.name] = exp;
            if (exp.name == "neutral")
            {
                haveNeutral = true;
            }
        }

        if (!haveNeutral)
        {
            CreateNeutralExp();
        }
    }

    private void CreateNeutralExp ()
    {
        Exp exp = new Exp();
        exp.name = "neutral";
        exp.brows = "neutral";
        exp.eyes = "neutral";
        exp.mouth = "neutral";
        dictExps[exp.name] = exp;
    }

}
