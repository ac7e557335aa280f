using DataSet;
using System.Collections.Generic;

public class ExtraSceneDatas
{
   public LDExtraDataSet _ExtraData;
   

	public ExtraSceneDatas()
	{
		_ExtraData = BinaryLoad.LoadDataSet<LDExtraDataSet> ("LDExtraDataSet");
		// Extra sets named by appended data are added after the base set; missing ones, and all
		// of them when the base set is missing, are skipped.
		foreach (Dictionary<string, string> dic in GameDatas.Instance.appendDatas) {
			if(dic.ContainsKey("extra")) {
				LDExtraDataSet _extraData = BinaryLoad.LoadDataSet<LDExtraDataSet> (dic["extra"]);
				if(_extraData != null && _ExtraData != null) {
					_ExtraData.AddRange (_extraData);
				}
			}
		}
	}

    public LDExtraDataSet GetData(int n) {
       // Returns a new list, empty when nothing matches or no base data loaded.
       LDExtraDataSet ldd=new LDExtraDataSet();
       if (_ExtraData!=null) {
              foreach (ExtraDataSet d in _ExtraData) {
                     if (d.type==n) {
                            ldd.Add(d);
                     }
              }
       }
       return ldd;
    }
}
