/*
 * Holds the data contracts for a node-graph flow system. NodeEditSystemData is the project-wide
 * record: editor settings, version numbers, flag slots, and a flat NodeDB index that maps a node
 * id or name within a file to its guid. NodeEditDataSave is the editor form of one graph file,
 * with layout and group data per node. NodeDataSave is the runtime form of the same graph: node
 * data keyed by guid. NodeDataSave's constructor converts an editor save into it, and SetNodeDB
 * rebuilds the system index from a set of editor saves keyed by file name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;

using UnityEngine;
using UnityEngine.SceneManagement;

namespace CoreSystem.RootManagers {
	//****************************************************************************************
	//GameのVERSION
	//****************************************************************************************
	[DataContract]
	public class NodeEditSystemData
	{
		//データツリー
		[DataContract]
		public class GameVersions
		{
			[DataMember] public int gameMajor;
			[DataMember] public int gameMiner;
			[DataMember] public string gameString;
			[DataMember] public int systemMajor;
			[DataMember] public int systemMiner;

			public GameVersions()
			{
				gameMajor = 0;
				gameMiner = 0;
				gameString = string.Empty;
				systemMajor = 1;
				systemMiner = 5;
			}
			/// <summary>
			/// Copies all five version fields from d field by field, so this instance keeps its own
			/// identity.
			/// </summary>
			public void Set(GameVersions d)
			{
				gameMajor = d.gameMajor;
				gameMiner = d.gameMiner;
				gameString = d.gameString;
				systemMajor = d.systemMajor;
				systemMiner = d.systemMiner;
			}
		}
		//エディターデータ
		[DataMember] public string	startNode;
		[DataMember] public List<string>	saveTitle;
		[DataMember] public List<NodeType>	sceneTypes;
		[DataMember] public List<string>	selectNames;
		[DataMember] public List<string>	eventClass;
		[DataMember] public int[]			sflg;
		[DataMember] public string[]		ssflg;
		[DataMember] public GameVersions	gameVersions;
		[DataMember] public string			rootFile;
		[DataMember] public List<string>	subFile;
		[DataMember] public int[]			screenSize;
		/// <summary>
		/// Fills every collection so that Set and the lookups never meet a null list on a freshly
		/// built instance. The screen size defaults to 10000 by 10000.
		/// </summary>
		public NodeEditSystemData()
		{
			startNode = "rootnode";
			saveTitle = new List<string>();
			sceneTypes = new List<NodeType>();
			selectNames = new List<string>();
			eventClass = new List<string>();
			NodeDB = new HashSet<DNodeBDatas>();
			// Fifty slots each. Set copies exactly indices 0 to 49, so a source instance must also
			// carry at least 50 entries in both arrays.
			sflg = new int[50];
			ssflg = new string[50];
			gameVersions = new GameVersions();
			rootFile = string.Empty;
			subFile = new List<string>();
			screenSize = new int[2];
			screenSize[0] = 10000;
			screenSize[1] = 10000;
		}
		//--------------------------------------------------------------
		[DataMember] public HashSet<DNodeBDatas> NodeDB;
		/// <summary>
		/// One row of the NodeDB index: a guid together with the id, name and file that identify
		/// it. An id of -1 marks a row never filled.
		/// </summary>
		[DataContract]
		public class DNodeBDatas
		{
			//IDレコード
			[DataMember] public string guid;
			[DataMember] public int id;
			[DataMember] public string name;
			[DataMember] public string file;
			public DNodeBDatas() {
				guid = string.Empty;
				id = -1;
				name = string.Empty;
				file = string.Empty;
			}
			public DNodeBDatas(DNodeBDatas d) {
				guid = d.guid;
				id = d.id;
				name = d.name;
				file = d.file;
			}
			/// <summary>
			/// The argument order is guid, file, id, name, which differs from the field order.
			/// </summary>
			public DNodeBDatas(string g,string f,int i, string n) {
				guid = g;
				id = i;
				name = n;
				file = f;
			}
		}
		//----------------------------------------
		public void Set(NodeEditSystemData d)
		{
			saveTitle.Clear();
			foreach (var e in d.saveTitle) saveTitle.Add(e);
			selectNames.Clear();
			foreach (var e in d.selectNames) selectNames.Add(e);
			eventClass.Clear();
			foreach (var e in d.eventClass) eventClass.Add(e);
			sceneTypes.Clear();
			foreach (var e in d.sceneTypes) sceneTypes.Add(new NodeType(e));
			for(int i=0; i<50; i++) sflg[i] = d.sflg[i];
			for(int i=0; i<50; i++) ssflg[i] = d.ssflg[i];
			gameVersions.Set(d.gameVersions);
			screenSize[0] = d.screenSize[0];
			screenSize[1] = d.screenSize[1];
			NodeDB.Clear();
			foreach (var e in d.NodeDB) NodeDB.Add(new DNodeBDatas(e));
		}
		/// <summary>
		/// Scans NodeDB linearly and returns the guid of the first row matching both id and file.
		/// It returns an empty string when nothing matches, so the same id in two files is told
		/// apart only by file.
		/// </summary>
		public string FindGuid(int id, string file)
		{
			string ret = string.Empty;
			foreach (var e in NodeDB) {
				if (e.id == id && e.file == file) {
					ret = e.guid; break;
				}
			}
			return ret;
		}
		/// <summary>
		/// Same scan as the id overload, matching on node name instead. Empty string when not
		/// found.
		/// </summary>
		public string FindGuid(string name, string file)
		{
			string ret = string.Empty;
			foreach (var e in NodeDB) {
				if (e.name == name && e.file == file) {
					ret = e.guid; break;
				}
			}
			return ret;
		}
		/// <summary>
		/// Rebuilds the whole index from per-file graphs, where each dictionary key becomes the
		/// file of every row from that graph. For example, a key "a" holding nodes with ids 3 and 4
		/// yields two rows with file "a". DNodeBDatas does not override equality, so every row is
		/// added and nothing is merged as a duplicate.
		/// </summary>
		public void SetNodeDB(Dictionary<string, NodeEditDataSave> d)
		{
			NodeDB.Clear();
			foreach (var e in d)
			{
				foreach (var f in e.Value.nodes) {
					DNodeBDatas n = new DNodeBDatas();
					n.guid = f.data.guid;
					n.id = f.data.id;
					n.name = f.data.Name;
					n.file = e.Key;
					NodeDB.Add(n);
				}
			}
		}
		//--------------------------------------------------------------
	}
	//****************************************************************************************
	//DATA_FILE
	//****************************************************************************************
	[DataContract]
	public class NodeEditDataSave
	{
		//クラス定義
		[DataContract]
		public class NodeSave
		{
			[DataMember] public Vector2Serializer	position;
			[DataMember] public Vector2Serializer	groupSize;
			[DataMember] public RootManagerDataNode		data;
			[DataMember] public List<string>	groupGuidList;
			[DataMember] public string	groupGuid;
			public NodeSave()
			{
				position = null;
				data = null;
				groupSize = null;
				groupGuidList = null;
				groupGuid = string.Empty;
			}
			/// <summary>
			/// Takes each saved field straight from the live editor node n.
			/// </summary>
			public NodeSave(Node n)
			{
				position = n.position;
				data = n.data;
				groupSize = n.groupSize;
				groupGuidList = n.groupGuidList;
				groupGuid = n.groupGuid;
			}
		}
		[DataMember] public int	idcounter;
		[DataMember] public List<NodeSave>	nodes;
		[DataMember] public bool subNode;
		public NodeEditDataSave()
		{
			nodes = new List<NodeSave>();
			subNode = false;
		}
		/// <summary>
		/// Converts a live editor graph into its saved form, one NodeSave per node and in the same
		/// order. The id counter is carried over so new ids continue from where the editor stopped.
		/// </summary>
		public NodeEditDataSave(NodeEditData d)
		{
			idcounter = d.idcounter;
			subNode = d.subNode;
			nodes = new List<NodeSave>();
			foreach(var e in d.nodes) nodes.Add(new NodeSave(e));
		}
		public void UpdateGuid()
		{
		}
		/// <summary>
		/// Restores this save into the editor graph d. It clears d's nodes first, then recreates
		/// each one at its saved position. Group guids are appended to the new node's list.
		/// groupSize is rebuilt through the copy constructor only when it was saved, since older or
		/// ungrouped entries leave it null.
		/// </summary>
		public void set(NodeEditData d,NodeEditSystemData s)
		{
			d.idcounter = idcounter;
			d.subNode = subNode;
			d.ClearNodes();
			foreach (var e in nodes)
			{
				Node n = new Node(e.position.x, e.position.y, e.data, d);
				if (e.groupGuidList != null) {
					foreach (var gg in e.groupGuidList) n.groupGuidList.Add(gg);
				}
				n.groupGuid = e.groupGuid;
				if (e.groupSize != null) n.groupSize = new Vector2Serializer(e.groupSize);
				d.AddNodes(n);
			}
		}
		/// <summary>
		/// List.Find returns the first node with that id, or null when none matches.
		/// </summary>
		public NodeSave findNodes(int id)
		{
			return nodes.Find(a => a.data.id == id);
		}
		public NodeSave	findNodesGuid(string id)
		{
			return nodes.Find(a => a.data.guid == id);
		}
		/// <summary>
		/// Returns the guid of the first node with that id, or an empty string when there is none.
		/// </summary>
		public string findGuid(int id)
		{
			NodeSave a = nodes.Find(s => s.data.id == id);
			return a != null ? a.data.guid : string.Empty;
		}
		public string findGuid(string name)
		{
			NodeSave a = nodes.Find(s => s.data.Name == name);
			return a != null ? a.data.guid : string.Empty;
		}
		/// <summary>
		/// Returns the node data for the guid, or null, and logs the lookup either way.
		/// </summary>
		public RootManagerDataNode findNodeDatas(string guid)
		{
			NodeSave a = nodes.Find(s => s.data.guid == guid);
			Debug.Log("findNodeDatas(" + guid + ") = " + a);
			return a != null ? a.data : null ;
		}
	}
	//****************************************************************************************
	//DATA_FILE
	//****************************************************************************************
	[DataContract]
	public class NodeDataSave
	{
		//クラス定義
		[DataMember] public Dictionary<string,RootManagerDataNode> nodes;
		[DataMember] public bool subNode;
		public NodeDataSave()
		{
			nodes = new Dictionary<string, RootManagerDataNode>();
			subNode = false;
		}
		/// <summary>
		/// Keys each node by its guid and wraps its data in a new RootManagerDataNode.
		/// Dictionary.Add throws if two nodes share a guid.
		/// </summary>
		public NodeDataSave(NodeEditDataSave d)
		{
			subNode = d.subNode;
			nodes = new Dictionary<string, RootManagerDataNode>();
			foreach (var e in d.nodes) nodes.Add(e.data.guid, new RootManagerDataNode(e.data));
		}
		/// <summary>
		/// Linear scan over the values, returning the first node with that id or null. Dictionary
		/// value order is not defined, so when ids repeat, which node is returned is not fixed.
		/// </summary>
		public RootManagerDataNode	FindNodes(int id)
		{
			RootManagerDataNode n = null;
			foreach (var e in nodes.Values) {
				if (e.id != id) continue;
				n = e;
				break;
			}
			return n;
		}
		/// <summary>
		/// Direct keyed lookup. A guid not present gives null rather than an exception.
		/// </summary>
		public RootManagerDataNode	FindNodesGuid(string guid)
		{
			return nodes.ContainsKey(guid) ? nodes[guid] : null;
		}
		/// <summary>
		/// Scans by id and returns the guid, or an empty string when no node has that id.
		/// </summary>
		public string FindGuid(int id)
		{
			string guid = string.Empty;
			foreach (var e in nodes.Values) {
				if (e.id != id) continue;
				guid = e.guid;
				break;
			}
			return guid;
		}
		/// <summary>
		/// Scans by name and returns the guid of the first match, or an empty string.
		/// </summary>
		public string FindGuid(string name)
		{
			string guid = string.Empty;
			foreach (var e in nodes.Values) {
				if (e.Name != name) continue;
				guid = e.guid;
				break;
			}
			return guid;
		}
	}
	//****************************************************************************************
	//NodeOutList
	//****************************************************************************************
	[DataContract]
	public class OutNodes
	{
		[DataMember] public string  name;
		[DataMember] public string  memo;
		[DataMember] public string  guid;
		//GUID
		public OutNodes()
		{
			name = string.Empty;
			memo = string.Empty;
			guid = string.Empty;
		}
		public OutNodes(string n)
		{
			name = n;
			memo = string.Empty;
			guid = string.Empty;
		}
		/// <summary>
		/// Builds an entry with a name and a guid. The memo always starts empty.
		/// </summary>
		public OutNodes(string n,string g)
		{
			name = n;
			memo = string.Empty;
			guid = g;
		}
		public OutNodes(OutNodes d)
		{
			name = d.name;
			memo = d.memo;
			guid = d.guid;
		}
	}
}
