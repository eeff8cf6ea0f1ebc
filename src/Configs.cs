using System.Collections.Generic;

// Base of the config defaults of a system (UIConfigs...); ConfigManager gathers every subclass.
public class Configs
{
    public virtual List<CoreData> GetConfigs()
    {
        return new List<CoreData>();
    }

    public CoreData AddConfig(string name, float value)
    {
        CoreData coreData = new CoreData();
        coreData.name = name;
        coreData.f = value;

        return coreData;
    }
}
