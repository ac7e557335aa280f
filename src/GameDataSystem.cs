using System.Runtime.Serialization;

// Save Data - System
[DataContract]
public class GameDataSystem : GameDatasDataBase<SystemDataSet>
{

}
