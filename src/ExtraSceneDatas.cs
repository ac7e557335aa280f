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
				LDExtraDataSet appended = BinaryLoad.LoadDataSet<LDExtraDataSet> (dic["extra"]);
				if(appended != null && _ExtraData != null) {
					_ExtraData.AddRange (appended);
				}
			}
		}
	}

    public LDExtraDataSet GetData(int type) {
       // Returns a new list, empty when nothing matches or no base data loaded.
       LDExtraDataSet found=new LDExtraDataSet();
       if (_ExtraData!=null) {
              foreach (ExtraDataSet d in _ExtraData) {
                     if (d.type==type) {
                            found.Add(d);
                     }
              }
       }
       return found;
    }
}
