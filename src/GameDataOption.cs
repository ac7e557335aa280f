using System.Runtime.Serialization;

using Newtonsoft.Json;

// Save Data - Option
[DataContract]
public class GameDataOption : GameDatasDataBase<OptionDataSet>
{

}
