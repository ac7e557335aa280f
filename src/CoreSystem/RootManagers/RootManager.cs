/*
 * Drives a game through the node graph. The system data and the current graph file are loaded from
 * StreamingAssets, and the position is kept in the save data's current, next and previous node
 * records. StartProcess loads or reloads data as needed, then hands off to StartProcessExec, which
 * dispatches on a mode: 0 is game start, 1 is entering the current node, 2 is leaving it toward
 * the next one, and 99 is a debug jump. Most branches call StartProcess again, so processing walks
 * node to node recursively until a scene is loaded or there is nowhere to go. The public Go and
 * Set methods move the position and then restart that loop.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

namespace CoreSystem.RootManagers {
public class RootManager
{
	public static RootManager Instance;
	/// <summary>
	/// Static, so it survives the recreation of the instance. It starts as "none", which forces the
	/// first StartProcess to load the current graph file.
	/// </summary>
	static string backupFile = "none";
	public int mode = 0;
	public class RootManagerControl
	{
		public bool eventSkip;
		public int Result;
		public RootManagerControl()
		{
			eventSkip = false;
			Result = 0;
		}
	}
	//-----------------
	public static readonly string titleSceneName = "TitleScene";		// (Use this name instead of "TitleScene".)
	//-----------------
	public NodeDataSave nodedatas { get { return _nodedatas;} }
	NodeDataSave _nodedatas = new NodeDataSave();
	NodeEditSystemData _nodesystemdatas;
	public NodeEditSystemData nodesystemdatas { get { return _nodesystemdatas;} }
	GameDatas _gameDatas;
	/// <summary>
	/// Read on each access from the shared GameDatas instance, so this position state lives in the
	/// save data rather than in this object.
	/// </summary>
	RootManagerSaveSet _rmsav { get { return _gameDatas.rootManagerSave; } }
	private DefaultNodeEventClass _nodeEvent;
	private DefaultRootClass _sceneEvent;
	public DefaultNodeEventClass nodeEvent { get { return _nodeEvent; } }
	public DefaultRootClass sceneEvent { get { return _sceneEvent; } }
	//---------------------------
	// インスタンス生成メソッド
	//---------------------------
	public static void StartRootManager() {
		// The new instance starts in mode 0 (game start).
		Instance = new RootManager();
		Instance.StartProcess(0);
	}
	//---------------------------
	// コンストラクタ
	//---------------------------
	public RootManager()
	{
		_gameDatas = GameDatas.GetInstance();
	}
	//---------------------------
	public static bool isStart = false;
	//---------------------------
	// 外部アクセスメソッド
	//---------------------------
	public void StartProcess() { StartProcess(1);}
	/// <summary>
	/// Prepares data for mode m, then runs StartProcessExec(m). The system file is read only once
	/// per instance, while the graph file is reloaded only when the current file name differs from
	/// backupFile.
	/// </summary>
	public void StartProcess(int m) {
		GameDatas.FullScreenCheck();
		Debug.Log("StartProcess= " + _nodedatas);
		isStart = true;
		//シーン遷移時オブジェクトが再生成されるので、既存データを引き継ぐ
		//-------------------------系統情報読み込み------------------------
		if (_nodesystemdatas == null) {
			// First call on this instance: load the system data and build the version string from
			// it. For example, major 1, minor 2 and string "b" give "1.2 b".
			_nodesystemdatas =
				BinaryLoad.LoadFromBinaryFileZip<NodeEditSystemData> ( Application.streamingAssetsPath + "/system/nodesystem.dat" );
			_gameDatas.gameVersion = string.Format("{0}.{1} {2}",
				_nodesystemdatas.gameVersions.gameMajor,
				_nodesystemdatas.gameVersions.gameMiner,
				_nodesystemdatas.gameVersions.gameString);
			//ファイル情報が無い場合はStart
			_rmsav.nextNode.Reset();
			// With fresh system data the position restarts at "init" in the start node file, and
			// any pending next node is cleared.
			_rmsav.currentNode.Set("init", _nodesystemdatas.startNode);
		}
		//--------------------------------------------------------------
		if (string.IsNullOrEmpty(_rmsav.currentNode.file)) _rmsav.currentNode.file = _nodesystemdatas.startNode;
		//--------------------------------------------------------------
		//ファイル変更があった場合のみ読み直し
		//--------------------------------------------------------------
		if (backupFile != _rmsav.currentNode.file )
		{
			// A failed load (null) keeps the previous graph. backupFile is still updated, so the
			// same file is not retried until the file name changes.
			if (!string.IsNullOrEmpty(_rmsav.currentNode.file)) {
				string path = Application.streamingAssetsPath + "/system/" + _rmsav.currentNode.file + ".dat";
				var nodedata = BinaryLoad.LoadFromBinaryFileZip<NodeDataSave>(path);
				_nodedatas = nodedata != null ? nodedata :  _nodedatas;
				backupFile = _rmsav.currentNode.file;
			}
		}
		//--------------------------------------------------------------
		_nodeEvent = _nodeEvent ?? new DefaultNodeEventClass();
		_sceneEvent = _sceneEvent ?? new DefaultRootClass();
		//--------------------------------------------------------------
//--------------------------------------------------------------
// 飛ばし処理
//--------------------------------------------------------------
		RootManagerDataNode cp = _nodedatas.FindNodesGuid(_rmsav.currentNode.guid);
		//サブフローの中でオートで飛ばす
		for (int i = 0; i<99; i++)
		{
			// Nodes of mode type 12 are passed through automatically to their first out node. The
			// loop stops at the first other node or a missing guid, or after 99 hops.
			if (cp != null && cp.nodeModeType == 12 ){
				_rmsav.currentNode.guid = cp.outNode[0].guid;
				cp = _nodedatas.FindNodesGuid(_rmsav.currentNode.guid);
			}
			else break;
		}
//--------------------------------------------------------------
		Debug.Log("RootManager.Start -----> " + _rmsav.currentNode.file + "." + (cp != null ? cp.Name : string.Empty) + " {" + _rmsav.currentNode.guid + "}");
		//----------------------------------------
		// バックアップファイルからNodeDatasをセーブファイルから現在ノードをセット。
		//--------------------------------------------------------------
		StartProcessExec(m);
	}
	/// <summary>
	/// Runs the current node for mode m. If the current guid is not in the loaded graph, nothing
	/// happens and the recursion ends there.
	/// </summary>
	void StartProcessExec(int m)
	{
		//--------------------------------------------------------------
		RootManagerDataNode nd = _nodedatas.FindNodesGuid(_rmsav.currentNode.guid);
		if (nd != null) {
			switch (m) {
				//--------------------------------------------------------------
				// ゲーム起動
				//--------------------------------------------------------------
				case 0: {
						// Save data is checked and the node recorded as visited before it runs
						// with Init events. StartProcess() then re-enters the same node in mode 1.
						_gameDatas.saveloadUserCheckAll();	//保存データチェック
						SetIsNode();	///初期化
						_rmsav.status = 1;
						_rmsav.NodeName = nd.Name;
						_rmsav.loadSceneName = nd.sceneName;
						// saveTitle index 0 means the node sets no save name.
						if (nd.saveTitle != 0) _rmsav.SaveName = _nodesystemdatas.saveTitle[nd.saveTitle];
						//------------------
						eventCallsNcalc(nd.nodePreEvent, nd, EventClassBase.EventType.Init);
						StartProcess();
						break;
					}
				case 1: {
						//ノードイベント------------------
						SoundManager5.Instance.StopSoundAll();
						SetIsNode();	//初期化
						_rmsav.status = 3;
						if (nd.saveTitle != 0) _rmsav.SaveName = _nodesystemdatas.saveTitle[nd.saveTitle];
						_rmsav.NodeName = nd.Name;
						// By default a node leaves through its first out node in the same file.
						// onEndNode may replace this guid from over or overflag.
						if (nd.outNode.Count > 0) _rmsav.nextNode.guid = nd.outNode[0].guid;
						_rmsav.nextNode.file = _rmsav.currentNode.file;
						Debug.Log("RootManager.InNode " + _rmsav.prevNode.file + "{" + _rmsav.prevNode.guid + "} --> " + _rmsav.currentNode.file + "." + _rmsav.currentNode.guid);
						//--------------------
						if (nd.skipNode > 0) {
							//スキップ処理
							_rmsav.over = nd.outNode[nd.skipNode - 1].name;
							// skipNode counts from 1: skipNode 2 stores outNode[1].name in over,
							// and onEndNode then routes by that name after running tag and post
							// events.
							onEndNode(nd, true);
							StartProcess();
						}
						//--------------------------------------------------------------
						else if (nd.nodeModeType == 1) {		//ルートノード
							// A route node first calls Setinitialize. If sceneOption holds a node
							// id, it is resolved in the current graph and the position jumps to
							// that guid in the start node file. int.Parse throws if sceneOption is
							// not an integer.
							_sceneEvent.callFunction("Setinitialize()", new object[] { _rmsav, nd, EventClassBase.EventType.Scene, -1});
							if (!string.IsNullOrEmpty(nd.sceneOption)) {
								string gid = _nodedatas.FindGuid(int.Parse(nd.sceneOption));		//管理者ID
								_rmsav.nextNode.Set(gid, _nodesystemdatas.startNode);
								_rmsav.prevNode.Set(_rmsav.currentNode);
								_rmsav.currentNode.Set(_rmsav.nextNode);
								StartProcess();	//パス無しで起動
							}
							else {
								onEndNode(nd, true);
								StartProcess();
							}
						}
						//--------------------
						else if (nd.nodeModeType == 10) {		//良く使う。
							eventCallsNcalc(nd.nodePreEvent, nd, EventClassBase.EventType.Pre);
							// Pre events run, then the position moves to "end" in the start node
							// file. Post events are not run for this node.
							_rmsav.nextNode.Set("end", _nodesystemdatas.startNode);
							_rmsav.prevNode.Set(_rmsav.currentNode);
							_rmsav.currentNode.Set(_rmsav.nextNode);
							StartProcess();
						}
						//--------------------
						else if (nd.nodeModeType == 9){
							eventCallsNcalc(nd.nodePreEvent, nd, EventClassBase.EventType.Pre);
							if (nd.stopBgm)	SoundManager5.Instance.StopBgm(0.3f);
							else if (!string.IsNullOrEmpty(nd.MainBgm)) SoundManager5.Instance.PlayBgm(nd.MainBgm, nd.restorBgm ? 2 : 0, 0.3f);
							//TitleSceneへ戻る
							_rmsav.nextNode.Set("title", _nodesystemdatas.startNode);
							// Goes to "title" in the start node file after changing the BGM. The
							// previous node is recorded first.
							_rmsav.prevNode.Set(_rmsav.currentNode);
							_rmsav.currentNode.Set(_rmsav.nextNode);
							StartProcess();
						}
						//--------------------
						else if (nd.nodeModeType == 11) {		//クロスフォーカスシーンへ移行。現在のところ未使用。
							break;
						}
						//--------------------
						else if (nd.nodeModeType == 7) {		//ジャンプシーンへ
							Debug.Log("RootManager.SubNext " + _rmsav.currentNode.file + "(" + _rmsav.currentNode.guid
								+ ") --> " + nd.subFile + "(0)");
							eventCallsNcalc(nd.nodePreEvent, nd, EventClassBase.EventType.Pre);
							// Pushes the current position so the sub-flow's end node can return
							// here. The sub-flow then begins at "start" in nd.subFile.
							_rmsav.stackList.Add(new RootManagerSaveSet.isNodeData(_rmsav.currentNode));
							//--------------------
							_rmsav.currentNode.Set("start", nd.subFile);
							StartProcess();
						}
						//--------------------
						else if (nd.nodeModeType == 6) {		//サブフロー終端
							// Pops the last pushed caller if there is one. Mode 2 then leaves that
							// caller node, not this end node.
							if (_rmsav.stackList.Count > 0) {
								int last = _rmsav.stackList.Count - 1;
								Debug.Log("RootManager.SubRetrun " + _rmsav.currentNode.file + "(" + _rmsav.currentNode.guid
									+ ") --> " + _rmsav.stackList[last].file + "(" + _rmsav.stackList[last].guid + ")");
								_rmsav.currentNode.Set(_rmsav.stackList[last]);
								_rmsav.stackList.RemoveAt(last);
							}
							StartProcess(2);
						}
						//--------------------
						else {
							// Ordinary scene node. It runs pre events unless a save was just
							// loaded, works out the scene name, then either loads the scene or
							// moves straight on to the next node.
							bool eventSkip = false;
							//ゲームのロード時はスルー
							if (!GameDatas.isLoaded) {
								// Event result 1 skips the scene load. Result 2 leaves the node
								// without its post events. Result 3 restarts processing.
								switch (eventCallsNcalc(nd.nodePreEvent, nd, EventClassBase.EventType.Pre)) {
									case EventClassBase.SKIP: eventSkip = true; break;
									case EventClassBase.END: onEndNode(nd, false); StartProcess(); return;
									case 3: StartProcess(); return;
								}
							}
							Debug.Log("eventSkip1= " + eventSkip);
							// sceneType indexes the system scene types. An index past the end
							// leaves no scene name unless the node names its own scene.
							if (nd.sceneType < _nodesystemdatas.sceneTypes.Count) {
								_rmsav.loadSceneName = _nodesystemdatas.sceneTypes[nd.sceneType].Files;
							}
							else _rmsav.loadSceneName = string.Empty;
							//個別シーン名が指定されていたらそちらを適用
							if (!string.IsNullOrEmpty(nd.sceneName) && nd.sceneName != "-") _rmsav.loadSceneName = nd.sceneName;
							Debug.Log("loadSceneName= [" + _rmsav.loadSceneName + "]");
							// No scene name means there is nothing to load, so the node is treated
							// as skipped and processing moves straight on.
							if (string.IsNullOrEmpty(_rmsav.loadSceneName)) eventSkip = true;
							if (!eventSkip) {
								if (nd.sceneType < _nodesystemdatas.sceneTypes.Count && !string.IsNullOrEmpty(_nodesystemdatas.sceneTypes[nd.sceneType].Events)) {
									//タグ部分のイベント 強制的にリセットがかる。
									object res = _sceneEvent.callFunction(_nodesystemdatas.sceneTypes[nd.sceneType].Events, new object[] { _rmsav, nd, EventClassBase.EventType.Scene, -1});
									if (res != null) {
										if ((int)res > 0) eventSkip = true;
									}
								}
								_rmsav.status = 4;
								if (!string.IsNullOrEmpty(_rmsav.loadSceneName)) {
									if (nd.stopBgm)	SoundManager5.Instance.StopBgm(0.3f);
									else if (!string.IsNullOrEmpty(nd.MainBgm)) SoundManager5.Instance.PlayBgm(nd.MainBgm, nd.restorBgm ? 2 : 0, 0.3f);
									// Loading a scene ends this recursive chain. Processing
									// resumes when something calls StartProcess or a Go method
									// again.
									UnityEngine.SceneManagement.SceneManager.LoadScene(_rmsav.loadSceneName);
								}
							}
							else {
								//シーン遷移をしない場合は、続けて次のシーンへ
								if (nd.outNode.Count > 0) {
									// Moving on without a scene needs an out node. If there are
									// none, processing stops here.
									onEndNode(nd, true);
									StartProcess();
								}
							}
						}
						break;
					}
				//--------------------
				case 2: {
						//シーン遷移改善
						if (nd.nodeModeType == 7) {		//サブフロー
							// Returning to a sub-flow caller: the next node is reset to the
							// caller's first out node in the caller's file, since the sub-flow
							// changed nextNode while it ran.
							_rmsav.nextNode.guid = nd.outNode[0].guid;
							_rmsav.nextNode.file = _rmsav.currentNode.file;
							onEndNode(nd, true);
						}
						else {
							onEndNode(nd, true);
						}
						StartProcess();
						break;
					}
				//--------------------
				case 99: {
						//デバッグシーン用
						_rmsav.status = 1;
						_rmsav.NodeName = nd.Name;
						_rmsav.loadSceneName = nd.sceneName;
						// Unlike mode 0, index 0 is not skipped here, so saveTitle[0] is used as
						// the save name.
						_rmsav.SaveName = _nodesystemdatas.saveTitle[nd.saveTitle];
						eventCallsNcalc(nd.nodePreEvent, nd, EventClassBase.EventType.End);	//ノードイベント実行
						// Jumps to the node whose id is in debug, then clears debug to -1 so the
						// jump happens once.
						_rmsav.currentNode.guid = _nodedatas.FindGuid(_rmsav.debug);
						_rmsav.debug = -1;
						StartProcess();
						break;
					}
			}
		}
	}
	//--------------------------------------------------------------

	int onEndNode(RootManagerDataNode nd, bool ev)
	{
		// Leaves nd toward nextNode and returns 1. A node with no out nodes leaves the position
		// unchanged, sets status 6 and returns 0.
		if (nd.outNode.Count > 0) {
			_rmsav.status = 5;
			if (ev) {
				eventCallsNcalc("OnTagEvent()", nd, EventClassBase.EventType.Tag);
				eventCallsNcalc(nd.nodePostEvent, nd, EventClassBase.EventType.Post);
			}
			//--------------------
			if (nd.flagType > 0) {
				// flagType counts from 1: flagType 2 reads overflag[1]. A non-empty entry selects
				// the out node by name and is then cleared, so it applies once. When flagType is
				// set, over is not consulted.
				if (!string.IsNullOrEmpty(_rmsav.overflag[nd.flagType-1])) {
					_rmsav.nextNode.guid = nd.GetNodeGuid(_rmsav.overflag[nd.flagType - 1]);
					_rmsav.overflag[nd.flagType - 1] = string.Empty;
				}
			}
			else if (!string.IsNullOrEmpty(_rmsav.over)) {
				//残りのイベント時 nextNode.guidに入れておき、nextNodeは次回起動時に上書きされる。
				//未使用フラグを上書きしておく。
				_rmsav.nextNode.guid = nd.GetNodeGuid(_rmsav.over);
			}
			// 外部からの指定があれば上書きしない。
			if(!nd.overthrow) _rmsav.over = string.Empty;
			// Advancing shifts current into prev and next into current. It also clears isLoaded,
			// so the next node runs its pre events again.
			Debug.Log("RootManager.Next " + _rmsav.currentNode.file+"."+nd.Name + " --> " + _rmsav.nextNode.file + "{" + _rmsav.nextNode.guid + "}");
			_rmsav.prevNode.Set(_rmsav.currentNode);
			_rmsav.currentNode.Set(_rmsav.nextNode);
			GameDatas.isLoaded = false;
			return 1;
		}
		_rmsav.status = 6;
		return 0;
	}
	//--------------------------------------------------------------
	//ノードイベント実行
	int eventCalls(RootManagerDataNode nd,EventClassBase.EventType tp)
	{
		// Runs the part before '@' of each option that contains '@' as an event call. Each call
		// receives the previous result, and the last non-null result is returned, or -1 if there
		// is none.
		int Result = -1;
		foreach (var option in nd.options)
		{
			if (option.IndexOf('@') == -1) continue;
			string[] parts = option.Split('@');
			object res = _nodeEvent.callFunction(parts[0],new object[]{_rmsav,nd,tp,Result});
			Result = res != null ? (int)res : Result;
		}
		return Result;
	}
	int eventCallsNcalc(string ev, RootManagerDataNode nd, EventClassBase.EventType tp)
	{
		// Splits a ';' list after dropping trailing ';'. For example, "A();B();" runs A() then
		// B(). Calls containing '#' are skipped. Each call gets the previous non-null result, and
		// the last one is returned. An empty or null list returns -1.
		int Result = -1;
		if (string.IsNullOrEmpty(ev)) return Result;
		string[] calls = ev.TrimEnd(';').Split(';');
		foreach(string call in calls)
		{
			if (call.IndexOf('#') != -1) continue;
			object res = _nodeEvent.callFunction(call,new object[]{_rmsav,nd,tp,Result});
			Result = res != null ? (int)res : Result;
		}
		return Result;
	}
	//--------------------ゲーム各用ローダー
	IEnumerator loadStart()
	{
		AsyncOperation async =
			UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(_rmsav.loadSceneName);
		// With activation held back, Unity's async progress stops at 0.9. The loop therefore waits
		// for loading to finish, then waits a further second before allowing the switch.
		async.allowSceneActivation = false;
		while ( async.progress < 0.9f )
		{
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSecondsSkip(1.0f);
		async.allowSceneActivation = true;
		yield return null;
	}
	//--------------------
	public void SetIsNode()
	{
		//初期化されていない場合初期化する。
		_rmsav.addInit();	//Isnodeを増やす。
		//どちらの場合でも追加する---
		RootManagerSaveSet.isNodeData visited = _rmsav.isNodes.Find(s=>s.file == _rmsav.currentNode.file && s.guid == _rmsav.currentNode.guid);
		// Records each file and guid pair only once, so revisiting a node does not add a duplicate
		// entry.
		if (visited != null) return;
		_rmsav.isNodes.Add(new RootManagerSaveSet.isNodeData(_rmsav.currentNode));
	}
	//--------------------
	//ID/NAMEを使ってゲッター
	public static string GetIdToGuid(int id) { return Instance.nodedatas.FindGuid(id); }
	/// <summary>
	/// Both static getters look up only the currently loaded graph, and return an empty string when
	/// nothing matches.
	/// </summary>
	public static string GetNameToGuid(string name) { return Instance.nodedatas.FindGuid(name); }
	//--------------------
	//現在のノードデータ取得
	public RootManagerDataNode GetCurrentNode() { return _nodedatas.FindNodesGuid(_rmsav.currentNode.guid); }
	//--------------------
	//現在のノードが指定されたアウトノードを持つかのチェック
	public bool IsOutNode(string s) {
		RootManagerDataNode nd = GetCurrentNode();
		Debug.Log("IsOutNode(" + s + ")= " + nd.IsOutNode(s));
		return nd.IsOutNode(s);
	}
	public static void startRootNode() {
		Instance.StartProcess();
	}
	/// <summary>
	/// 次のノードに飛ぶ。_over変数
	/// </summary>
	public void GoNode() {
		// Leaves the current node in mode 2, running its tag and post events, toward nextNode as
		// it stands.
		Instance.StartProcess(2);
	}
	/// <summary>
	/// 次のノードに飛ぶ。_over変数
	/// </summary>
	/// <param name="s">Scene.</param>
	public void GoNode(string s) {
		// Sets over so that onEndNode picks the out node with that name, then leaves the current
		// node.
		GameDatas.Instance.rootManagerSave.over = s;
		Instance.StartProcess(2);
	}

	public void SetRootNode(int n, string s)
	{
		// n is an index from 0, while onEndNode reads overflag[flagType - 1]. A node with flagType
		// 3 therefore reads what SetRootNode(2, s) stored.
		GameDatas.Instance.rootManagerSave.overflag[n] = s;
	}
	/// <summary>
	/// ノードIDを使って別ノードに飛ぶ
	/// </summary>
	/// <param name="n">ID</param>
	public void GoNextNode(int n) {
		// Resolves the id through the system-wide index within the current file, not the loaded
		// graph.
		GoNextNode(nodesystemdatas.FindGuid(n, _rmsav.currentNode.file));
	}
	/// <summary>
	/// ノードIDを使って別ノードに飛ぶ
	/// </summary>
	/// <param name="n">GUID</param>
	public void GoNextNode(string n) {
		// Only the guid changes, and over is cleared so that name routing cannot replace it. Mode
		// 2 then runs the current node's exit events before moving.
		_rmsav.nextNode.guid = n;
		_rmsav.over = string.Empty;
		Instance.StartProcess(2);
	}
	/// <summary>
	/// ノードIDを使ってシーンからgetGuid
	/// </summary>
	/// <param name="n">ID</param>
	/// <param name="s">Scene File</param>
	/// <returns>string Scene GUID</returns>
	public string GetFileGuid(int n,string s) {
		return nodesystemdatas.FindGuid(n, s);
	}
	/// <summary>
	/// ノードIDを使ってシーンからgetGuid
	/// </summary>
	/// <param name="n">NAME</param>
	/// <param name="s">Scene File</param>
	/// <returns>string Scene GUID</returns>
	public string GetFileGuid(string n,string s) {
		return nodesystemdatas.FindGuid(n, s);
	}
	/// <summary>
	/// ノードIDを使って別ノードに飛ぶ
	/// </summary>
	/// <param name="n">ID</param>
	/// <param name="s">Scene File</param>
	public void GoToNode(int n,string s) { GoToNodeGuid(GetFileGuid(n,s),s); }
	/// <summary>
	/// ノードIDを使って別ノードに飛ぶ
	/// </summary>
	/// <param name="n">NAME</param>
	/// <param name="s">Scene File</param>
	public void GoToNode(string n,string s) { GoToNodeGuid(GetFileGuid(n,s),s); }
	/// <summary>
	// ノードGUIDを使って別ノードに飛ぶ
	/// </summary>
	/// <param name="n">GUID</param>
	/// <param name="s">Scene File</param>
	public void GoToNodeGuid(string n, string s)
	{
		// Empty arguments keep the current file or guid. Mode 1 enters the target directly,
		// without running the current node's exit events.
		if (!string.IsNullOrEmpty(s)) _rmsav.currentNode.file=s;
		if (!string.IsNullOrEmpty(n)) _rmsav.currentNode.guid=n;
		_rmsav.over = string.Empty;
		Instance.StartProcess(1);
	}
	/// <summary>
	/// ノードを外部から指定してワープ
	/// </summary>
	/// <param name="n">Node ID</param>
	/// <param name="s">Scene File</param>
	/// <returns>int StartProcess no (3)</returns>
	public int SetToRootNode(int n, string s)
	{
		if (!string.IsNullOrEmpty(s)) _rmsav.currentNode.file = s;
		// Resolves the id within the file just set, through the system-wide index, as its graph
		// is loaded only on the next StartProcess.
		if (n > -1) _rmsav.currentNode.guid = GetFileGuid(n, _rmsav.currentNode.file);
		// Only the position is changed here. The caller returns 3 from a pre event, and
		// StartProcessExec treats that result as a restart at the new position.
		_rmsav.over = string.Empty;
		return 3;
	}
	/// <summary>
	/// ノードを外部から指定してワープ
	/// </summary>
	/// <param name="s">Out node Name</param>
	public void NextRootNode(string s)
	{
		GameDatas.Instance.rootManagerSave.over = s;
	}
	/// <summary>
	/// タイトルへ移動
	/// </summary>
	public void GoToTitle()
	{
		// Enters the "title" node of the root file directly through mode 1.
		GoToNodeGuid("title", Instance._nodesystemdatas.rootFile);
	}
}
}
