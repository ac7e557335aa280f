using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;

namespace DataSet
{
	/// <summary>
	/// 拡張データのセット
	/// </summary>
	[DataContractAttribute]
	public class LDExtraDataSet : List <ExtraDataSet>
	{
		
	}
	
	/// <summary>
	/// 拡張データの親のセット
	/// </summary>
	[DataContractAttribute]
	public class ExtraDataSet 
	{
        // 番号
        [DataMemberAttribute]
        private int _index;
		// 種類
		[DataMemberAttribute]
		private int _type;
		// ID文字列
		[DataMemberAttribute]
		private string _ident;
		// ファイル名
		[DataMemberAttribute]
		private string _file;
		// 名称
		[DataMemberAttribute]
		private string _name;
		// データ
		[DataMemberAttribute]
		private List<string> _data;
		// データ数
		private int _dataCount;

		public ExtraDataSet()
		{
			_index = 0;
			// -1 marks a type not set, so GetData with any type 0 or above skips it.
			_type = -1;
			_ident = string.Empty;
			_file = string.Empty;
			_name = string.Empty;
			// Twenty empty slots; empty entries do not count toward dataCount.
			_data = new List<string>() { 
				string.Empty, string.Empty, string.Empty, string.Empty,
				string.Empty, string.Empty, string.Empty, string.Empty,
				string.Empty, string.Empty, string.Empty, string.Empty,
				string.Empty, string.Empty, string.Empty, string.Empty,
				string.Empty, string.Empty, string.Empty, string.Empty } ;
			// -1 means the count has not been worked out yet.
			_dataCount = -1;
		}

        /// <summary>
        /// 番号を取得
        /// </summary>
        public int index
        {
            get{ return _index; }
            set{ this._index = value; }
        }
		/// <summary>
		/// 種類を取得
		/// </summary>
		public int type
		{
			get{ return _type; }
			set{ this._type = value; }
		}
		/// <summary>
		/// ID文字列
		/// </summary>
		public string ident
		{
			get{ return _ident; }
			set{ this._ident = value; }
		}
		/// <summary>
		/// ファイル名を取得
		/// </summary>
		public string file
		{
			get{ return _file; }
			set{ this._file = value; }
		}
		/// <summary>
		/// 名称を取得
		/// </summary>
		public string name
		{
			get{ return _name; }
			set{ this._name = value; }
		}
		/// <summary>
		/// データ名を取得
		/// </summary>
		public List<string> data
		{
			get{ return _data; }
			set{ this._data = value; }
		}
		
		/// <summary>
		/// データ数の反映
		/// </summary>
		public int dataCount
		{
			get{ 
				// Counted on first read and then cached, so changes to data afterwards are not
				// reflected. A count of 0 is counted again, as the data contract serializer skips
				// the constructor and leaves it at 0.
				if(_dataCount <= 0)
				{
					_dataCount = 0;
					foreach(string entry in _data)
					{
						if(!string.IsNullOrEmpty(entry))
						{
							_dataCount ++;
						}
					}
				}
				return _dataCount; 
			}
		}
	}
}
