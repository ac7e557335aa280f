using System.Runtime.Serialization;

// Save Data - CommonValues
[DataContract]
public class GameDataValue : GameDatasDataBase<GameDatasValues>
{
}
