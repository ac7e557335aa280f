/*
 * Holds the in-memory model of a node graph editor. Node wraps a RootManagerDataNode with an
 * editor position, layout rectangles and a cached list of target nodes, while NodeEditData owns
 * every Node in a list plus a guid-keyed dictionary used for lookups. Links are stored as guid
 * strings in data.outNode, and each Node resolves them back to Node objects through its owning
 * NodeEditData, so a node must be registered there before other nodes can find it. Nodes whose
 * nodeModeType is 8 are drawn and hit-tested as rectangles sized by groupSize, and they record
 * which nodes lie inside them. RectSerializer, NodeEditProject and NodeType are data-contract
 * records for a layout rectangle, project file names and a type/event/file entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Runtime.Serialization;

namespace CoreSystem.RootManagers
{
    /// <summary>
    /// ノード本体
    /// </summary>
    public class Node
    {
        /// <summary>
        /// 位置
        /// </summary>
        public Vector2Serializer position;
        /// <summary>
        /// 本体
        /// </summary>
        NodeEditData _nodeedit;
        /// <summary>
        /// ノードデータ本体
        /// </summary>
        public RootManagerDataNode data;
        /// <summary>
        /// サイズ
        /// </summary>
        public Vector2Serializer groupSize;
        /// <summary>
        /// グループが持つボタンのリスト
        /// </summary>
        public List<string> groupGuidList;
        /// <summary>
        /// 自分が所属するグループ
        /// </summary>
        public string groupGuid;

        private int lockDrug;

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        /// <param name="da">ノードデータ本体</param>
        /// <param name="ow">本体のデータ</param>
        public Node(float x, float y, RootManagerDataNode da, NodeEditData ow)
        {
            // _nodeedit is the owning NodeEditData, which TargetNodesUpdate and
            // SetGroupTargetNodesUpdate consult. A new node starts with a 200x200 group area, no
            // group members and no group of its own, and its TargetNodesList stays empty until
            // TargetNodesUpdate runs.
            data = da;
            position = new Vector2Serializer(x, y);
            _nodeedit = ow;
            groupSize = new Vector2Serializer(200, 200);
            groupGuidList = new List<string>();
            groupGuid = string.Empty;
        }
        /// <summary>
        /// コピーコンストラクター
        /// </summary>
        /// <param name="nd"></param>
        public Node(Node nd)
        {
            // Data, position, group size and the member list are built as new objects from the
            // source. The owner reference and groupGuid are shared. TargetNodesList is not copied
            // and starts empty through its field initializer, so call TargetNodesUpdate before
            // relying on TargetNodes().
            data = new RootManagerDataNode(nd.data);
            position = new Vector2Serializer(nd.position);
            _nodeedit = nd._nodeedit;
            groupSize = new Vector2Serializer(nd.groupSize);
            groupGuidList = new List<string>(nd.groupGuidList);
            groupGuid = nd.groupGuid;
        }
        /// <summary>
        /// ウィンドウのサイズ
        /// </summary>
        public Vector2 nodeRect
        {
            get
            {
                // This is a fixed 128x15 size. Every layout method below uses x as the node width
                // and y as the height of one row.
                return new Vector2(128f, 15f);
            }
        }
        /// <summary>
        /// 位置のセグメント
        /// </summary>
        public Vector2 Position
        {
            get
            {
                // The getter converts the serialized form. The setter replaces the serializer
                // object instead of changing its fields.
                return position.ToVector2();
            }
            set
            {
                position = new Vector2Serializer(value);
            }
        }
        /// <summary>
        /// 接続先のノードのリスト
        /// </summary>
        public List<Node> TargetNodesList = new List<Node>();
        /// <summary>
        /// 接続されているデータを返す
        /// </summary>
        /// <returns>ノード</returns>
        public List<Node> TargetNodes()
        {
            // Returns the cached list itself, not a copy. It reflects outNode only as of the last
            // TargetNodesUpdate call.
            return TargetNodesList;
        }
        /// <summary>
        /// 接続リストのアップデート
        /// </summary>
        public void TargetNodesUpdate()
        {
            // Rebuilds the cache from scratch in outNode order.
            TargetNodesList.Clear();
            foreach (var d in data.outNode)
            {
                // FindNodes returns null for an unregistered guid, so an output with no target
                // still adds an entry. This keeps the list at one entry per output, in the same
                // order as outNode.
                var n = _nodeedit.FindNodes(d.guid);
                TargetNodesList.Add(n);
            }
        }
        /// <summary>
        /// グループの前後のリストのアップデート
        /// </summary>
        public void SetGroupTargetNodesUpdate()
        {
            // Changes only the groupGuidList of each mode-8 node, adding or removing this node's
            // guid. The node's own groupGuid is left untouched.
            foreach (var nd in _nodeedit.nodes)
            {
                if (nd.data.nodeModeType == 8)
                {
                    // Only this node's top-left position is tested, with strict comparisons.
                    // Example: for a mode-8 node at (100,100) with groupSize (200,200), a node at
                    // (150,250) is inside, while a node at (300,150) lies on the right edge and
                    // counts as outside.
                    if (nd.position.x < this.position.x && this.position.x < nd.position.x + nd.groupSize.x &&
                        nd.position.y < this.position.y && this.position.y < nd.position.y + nd.groupSize.y)
                    {
                        // The Contains checks keep each guid at most once in a member list and
                        // make removal a no-op when the guid is absent.
                        if (!nd.groupGuidList.Contains(this.data.guid))
                            nd.groupGuidList.Add(this.data.guid);
                    }
                    else
                    {
                        if (nd.groupGuidList.Contains(this.data.guid))
                            nd.groupGuidList.Remove(this.data.guid);
                    }
                    foreach (var a in nd.groupGuidList)
                    {
                        Debug.Log("SetGroupTargetNodesUpdate= " + a);
                    }
                }
            }
        }
        /// <summary>
        /// データを返す
        /// </summary>
        /// <param name="n">対象のノード</param>
        /// <returns></returns>
        public int FindThisNodesIndex(Node n)
        {
            // Returns the index of the first output whose guid matches n, or -1 if none does.
            return data.outNode.FindIndex(a => a.guid == n.data.guid);
        }
        /// <summary>
        /// 指定のデータの有無
        /// </summary>
        /// <param name="n">対象の名前</param>
        /// <returns></returns>
        public bool TargetCheck(string n)
        {
            var id = data.outNode.FindIndex(a => a.guid == n);
            return id != -1;
        }
        /// <summary>
        /// ノードを接続する
        /// </summary>
        /// <param name="target">対象のノード</param>
        /// <param name="n"> 方向</param>
        public void ConnectTo(Node target, int n)
        {
            // If the target is already linked from any output, the call does nothing, so this
            // method never links the same target twice.
            int id = data.outNode.FindIndex(a => a.guid == target.data.guid);
            if(id!=-1)
            {
                return;
            }
            // An n inside the current range retargets that slot and drops its previous link.
            // Otherwise a new output named "next" is appended at the end, not at index n. Example:
            // with 2 outputs, n=1 retargets the second output, while n=5 adds a third output at
            // index 2.
            if(n < data.outNode.Count)
            {
                data.outNode[n].guid= target.data.guid;
                Debug.Log("ConnectTo= " + n);
            }
            else
            {
                data.outNode.Add(new OutNodes("next", target.data.guid));
                Debug.Log("addConnectTo= " + data.outNode.Count);
            }
            // The cache is rebuilt only after a real change; the early return above skips this
            // step.
            TargetNodesUpdate();
        }
        /// <summary>
        /// 接続先のない出力を加える
        /// </summary>
        /// <param name="nm">名前</param>
        public void ConnectToNull(string nm)
        {

            // The new output has an empty guid, so after the rebuild its TargetNodesList entry is
            // null, unless a registered node happens to have an empty guid.
            data.outNode.Add(new OutNodes(nm, string.Empty));
            Debug.Log("addConnectTo= " + data.outNode.Count);
            TargetNodesUpdate();

        }
        /// <summary>
        /// 指定の位置のを返す
        /// </summary>
        /// <param name="n"> 方向</param>
        /// <param name="b"> 使わない</param>
        /// <param name="pf"> 倍率</param>
        /// <param name="hf"> 幅の倍率</param>
        /// <returns></returns>
        public Rect getValusTarget(int n, bool b, float pf, float hf)
        {
            // Computes the rect of output row n, which sits (n+1) rows below the header. Example:
            // position (10,20), n=0, pf=2, hf=1 gives (20, 70, 256, 30); hf scales only the row
            // height.
            return new Rect(
                (this.position.x * pf),
                ((this.position.y + this.nodeRect.y * (n + 1)) * pf),
                (this.nodeRect.x * pf),
                (this.nodeRect.y * hf * pf)
                );
        }
        /// <summary>
        /// ノードのヘッドを返す
        /// </summary>
        /// <param name="pf">倍率</param>
        /// <returns></returns>
        public Rect getHeadRect(float pf)
        {
            // The header is one row of 128x15 at the node's position, scaled by pf.
            return new Rect(
                (this.position.x * pf),
                (this.position.y) * pf,
                (this.nodeRect.x * pf),
                (this.nodeRect.y * pf)
                );
        }
        /// <summary>
        /// ウィンドウのRectサイズを返す
        /// </summary>
        /// <param name="pf">倍率</param>
        /// <returns></returns>
        public Rect getWindowHeadRect(float pf)
        {
            // Same as getHeadRect but two rows tall (15 + 15 = 30 before scaling).
            return new Rect(
                (this.position.x * pf),
                (this.position.y) * pf,
                (this.nodeRect.x * pf),
                (this.nodeRect.y + 15f) * pf
                );
        }
        /// <summary>
        /// ウィンドウ全体のRectサイズを返す
        /// </summary>
        /// <param name="pf">倍率</param>
        /// <returns></returns>
        public Rect getWindowRectValusTarget(float pf)
        {
            // Uses the current output count, so the window grows by one 15-unit row per output.
            return getWindowRectValusTarget(data.outNode.Count, pf);
        }
        /// <summary>
        /// ウィンドウ全体のRectサイズを返す
        /// </summary>
        /// <param name="n">数</param>
        /// <param name="pf">倍率</param>
        /// <returns></returns>
        public Rect getWindowRectValusTarget(int n, float pf)
        {
            // Height is 30 + 15 per row + 11 before scaling. Example: 3 rows at pf 1 give a rect
            // 128 wide and 86 tall at the node's position.
            return new Rect(
                (this.position.x * pf),
                ((this.position.y) * pf),
                (this.nodeRect.x * pf),
                (30f + this.nodeRect.y * n + 11f) * pf
            );
        }
        /// <summary>
        /// ウィンドウ部分のRectを返す
        /// </summary>
        /// <param name="nd">ノードデータ</param>
        /// <param name="n">位置</param>
        /// <param name="pf">倍率</param>
        /// <returns></returns>
        public static Rect getWindowValusTarget(Node nd, int n, float pf)
        {
            // Rows start 21 units below the node's top and are shifted 4 units right, and row n
            // moves down one row per index. Any negative n gives the slot at y + 21. Example: node
            // at (0,0), n=0, pf=1 gives (4, 36, 128, 13).
            return new Rect(
                (nd.position.x + 4) * pf,
                (n >= 0 ? (nd.position.y + 21f + nd.nodeRect.y * (n + 1)) : (nd.position.y + 21f)) * pf,
                (nd.nodeRect.x) * pf,
                13f * pf
                );
        }
        /// <summary>
        /// ウィンドウ部分のRectを返す
        /// </summary>
        /// <param name="nd">ノードデータ</param>
        /// <param name="n">位置</param>
        /// <param name="pf">倍率</param>
        /// <returns></returns>
        public static Rect getWindowBlankValusTarget(Node nd, int n, float pf)
        {
            // Computes a thin strip inset 5 units on each side. Example: node at (0,0), n=0, pf=1
            // gives (5, 40, 118, 6), whose top is 4 units below the top of the matching
            // getWindowValusTarget row.
            return new Rect(
                (nd.position.x + 5) * pf,
                (nd.position.y + 25f + nd.nodeRect.y * (n + 1)) * pf,
                (nd.nodeRect.x - 10) * pf,
                6f * pf
                );
        }
        /// <summary>
        /// ノードのヘッドを返す
        /// </summary>
        /// <param name="pf">倍率</param>
        /// <returns></returns>
        public Rect getHeadRectBlank(float pf)
        {
            // Computes an 18x18 square at the node's top-left corner, scaled by pf.
            return new Rect(
                (this.position.x * pf),
                (this.position.y) * pf,
                18f * pf,
                18f * pf
                );
       }
        /// <summary>
        /// ノードのヘッドを返す
        /// </summary>
        /// <param name="pf">倍率</param>
        /// <returns></returns>
        public Rect getHeadRectGrp(float pf)
        {
            // For mode-8 nodes this is the full area used both for drawing and for the membership
            // test in SetGroupTargetNodesUpdate.
            return new Rect(
                (this.position.x * pf),
                (this.position.y) * pf,
                (this.groupSize.x * pf),
                (this.groupSize.y * pf)
                );
        }

        /// <summary>
        /// ノードのヘッドを返す
        /// </summary>
        /// <param name="pf">倍率</param>
        /// <param name="b">後ろ</param>
        /// <returns></returns>
        public Rect getHeadRectGrpHandle(float pf,bool b)
		{
            // When b is true, the result is a 16x16 square inside the bottom-right corner of the
            // group area. When b is false, it is a 64x16 strip along the top-left edge. Example:
            // position (0,0), groupSize (200,200), pf 1, b true gives (184, 184, 16, 16).
            if(b)
			    return new Rect(
				    (this.position.x + this.groupSize.x - 16f) * pf,
				    (this.position.y + this.groupSize.y - 16f) * pf,
				    (16f * pf),
				    (16f * pf)
				    );
            else
                return new Rect(
                    (this.position.x) * pf,
                    (this.position.y) * pf,
                    (64f * pf),
                    (16f * pf)
                    );

        }
        /// <summary>
        /// 箱型の判定
        /// </summary>
        /// <param name="xy"></param>
        /// <param name="wh"></param>
        /// <param name="xwh"></param>
        /// <param name="pf"></param>
        /// <returns></returns>
        public bool testBoxRect(Vector2 xy, Rect wh, Vector2 xwh, float pf)
        {
            // Converts the screen-space corner and size into unscaled graph units by dividing by
            // pf. The size is wh's width and height minus xwh; wh's own x and y are not read.
            // Example: pf 2, xy (100,100), wh 300x200 and xwh (100,0) give a test rect of
            // (50,50,100,100).
            float w = (wh.width - xwh.x) / pf;
            float h = (wh.height - xwh.y) / pf;
            float x = xy.x / pf;
            float y = xy.y / pf;
            Rect sr = new Rect(x, y, w, h);
            // The node is compared in unscaled units (pf 1). A mode-8 node uses its groupSize
            // rect; any other node uses its window rect sized by its output count.
            Rect sn = getWindowRectValusTarget(data.outNode.Count, 1);
            if (data.nodeModeType == 8) sn = getHeadRectGrp(1f);
            // Overlap is strict on both axes, so rectangles that only touch along an edge do not
            // count as a hit.
            if(sn.x+sn.width>x && sn.x<x+w)
            {
                if (sn.y + sn.height > y && sn.y < y + h)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 切断
        /// </summary>
        /// <param name="n"></param>
        public void delTargets(Node n)
        {
            var id = data.outNode.FindIndex(a => a.guid == n.data.guid);
            // Only the first output pointing at n is cleared; the slot stays with an empty guid,
            // and the cached target list is rebuilt after the change.
            if (id != -1)
            {
                data.outNode[id].guid = string.Empty;
                TargetNodesUpdate();
            }
        }
        public void OnGUI(float pf)
        {
        }
    }
    /// <summary>
    /// Rectのシリアライズ
    /// </summary>
    [DataContract]
    public class RectSerializer
    {
        /// <summary>
        /// 左上位置
        /// </summary>
        [DataMember]
        public float x;
        /// <summary>
        /// 左上位置
        /// </summary>
        [DataMember]
        public float y;
        /// <summary>
        /// 幅
        /// </summary>
        [DataMember]
        public float w;
        /// <summary>
        /// 高さ
        /// </summary>
        [DataMember]
        public float h;
        /// <summary>
        /// 初期化
        /// </summary>
        public RectSerializer()
        {
            x = 0;
            y = 0;
            w = 0;
            h = 0;
        }
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        /// <param name="w">Width</param>
        /// <param name="h">Height</param>
        public RectSerializer(float x, float y, float w, float h)
        {
            this.x = x;
            this.y = y;
            this.w = w;
            this.h = h;
        }
        /// <summary>
        /// コピーコンストラクター
        /// </summary>
        /// <param name="d">コピー本体</param>
        public RectSerializer(RectSerializer d)
        {
            x = d.x;
            y = d.y;
            w = d.w;
            h = d.h;
        }
        /// <summary>
        /// コピーコンストラクター
        /// </summary>
        /// <param name="d">コピー本体</param>
        public RectSerializer(Rect d)
        {
            // Maps Unity's width and height onto w and h; toRect performs the reverse mapping.
            x = d.x;
            y = d.y;
            w = d.width;
            h = d.height;
        }
        /// <summary>
        /// Unityクラスへ変換
        /// </summary>
        /// <returns></returns>
        public Rect toRect()
        {
            return new Rect(x, y, w, h);
        }
    }
    /// <summary>
    /// ノードデータ
    /// </summary>
    [DataContract]
    public class NodeEditProject
    {
        /// <summary>
        /// システムのファイル
        /// </summary>
        [DataMember]
        public string systemFile;
        /// <summary>
        /// ルートのファイル
        /// </summary>
        [DataMember]
        public string rootFile;
        /// <summary>
        /// サブのファイル
        /// </summary>
        [DataMember]
        public List<string> subFile;

        public NodeEditProject()
        {
            // Starts with empty strings and an empty list instead of nulls.
            systemFile = string.Empty;
            rootFile = string.Empty;
            subFile = new List<string>();
        }
    }
    /// <summary>
    /// ノードのデータ
    /// </summary>
    [DataContract]
    public class NodeType
    {
        /// <summary>
        /// タイプ
        /// </summary>
        [DataMember]
        public string Types;
        /// <summary>
        /// イベント
        /// </summary>
        [DataMember]
        public string Events;
        /// <summary>
        /// ノードの子ファイル
        /// </summary>
        [DataMember]
        public string Files;
        /// <summary>
        /// 初期化
        /// </summary>
        public NodeType()
        {
            // All three fields start as empty strings instead of null.
            Types = string.Empty;
            Events = string.Empty;
            Files = string.Empty;
        }
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="t">タイプ</param>
        /// <param name="e">イベントコード</param>
        /// <param name="f">ノードの子ファイル</param>
        public NodeType(string t,string e,string f)
        {
            Types = t;
            Events = e;
            Files = f;
        }
        /// <summary>
        /// コピーコンストラクター
        /// </summary>
        /// <param name="d"></param>
        public NodeType(NodeType d)
        {
            Types = d.Types;
            Events = d.Events;
            Files = d.Files;
        }
    }
    /// <summary>
    /// ノード本体のデータ
    /// </summary>
    [DataContract]
    public class NodeEditData
    {
        /// <summary>
        /// 選択中
        /// </summary>
        [DataMember]
        public Node selection;
        /// <summary>
        /// 対象選択中
        /// </summary>
        [DataMember]
        public List<Node> tagetSelections;
        /// <summary>
        /// 接続しているＩＤ
        /// </summary>
        [DataMember]
        public int connecting;
        /// <summary>
        /// IDカウンター
        /// </summary>
        [DataMember]
        public int idcounter;
        /// <summary>
        /// ノードに表示するオブジェクトリスト
        /// </summary>
        [DataMember]
        public List<Node> nodes;
        /// <summary>
        /// メモを表示するかどうか
        /// </summary>
        [DataMember]
        public bool viewMemo;
        /// <summary>
        /// 色を標示するか
        /// </summary>
        [DataMember]
        public bool viewColor;
        /// <summary>
        /// サブを表示するかどうか
        /// </summary>
        [DataMember]
        public bool subNode;
        [DataMember]
        public int addCount;

        /// <summary>
        /// Indexes nodes by data.guid. It is not a DataMember, so it is not part of the serialized
        /// contract. AddNodes, RemoveNodes, ClearNodes and SeNodes keep it in step with the nodes
        /// list.
        /// </summary>
        private Dictionary<string, Node> _nodeDB;
        /// <summary>
        /// 初期化
        /// </summary>
        public NodeEditData()
        {
            // tagetSelections starts with one null entry, so tagetSelection always has a slot 0 to
            // read and write. The SeNodes call on the new empty list only clears the index.
            selection = null;
            tagetSelections = new List<Node>();
            tagetSelections.Add(null);
            connecting = -1;
            idcounter = 0;
            nodes = new List<Node>();
            _nodeDB = new Dictionary<string, Node>();
            SeNodes(nodes);
            subNode = false;
            addCount = 0;

            viewColor = false;
            viewMemo = false;
        }
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="sd">システムデータ</param>
        public NodeEditData(NodeEditSystemData sd)
        {
            // Sets up the same initial state as the parameterless constructor; the view flags keep
            // their default value of false.
            selection = null;
            tagetSelections = new List<Node>();
            tagetSelections.Add(null);
            connecting = -1;
            idcounter = 0;
            nodes = new List<Node>();
            _nodeDB = new Dictionary<string, Node>();
            SeNodes(nodes);
            subNode = false;
            addCount = 0;
        }
        /// <summary>
        /// Returns the first entry of tagetSelections, or null when the list is empty. The setter
        /// appends when the list is empty and otherwise replaces slot 0, leaving any other entries
        /// untouched.
        /// </summary>
        public Node tagetSelection
        {
            get
            {
                if (tagetSelections.Count == 0)
                    return null;
                return tagetSelections[0];
            }
            set
            {
                if (tagetSelections.Count == 0) tagetSelections.Add(value);
                else tagetSelections[0] = value;
            }
        }
        /// <summary>
        /// ノードを作成
        /// </summary>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        /// <param name="nm">ノードの名前</param>
        /// <param name="s"></param>
        /// <returns></returns>
        public Node nodeCreate(float x, float y, string nm,NodeEditSystemData s)
        {
            // Generates a fresh GUID string for the node and delegates to the overload below.
            return nodeCreate(x, y, nm, System.Guid.NewGuid().ToString(), s);
        }
        /// <summary>
        /// ノードを作成
        /// </summary>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        /// <param name="nm">ノードの名前</param>
        /// <param name="guid">guid</param>
        /// <param name="s"></param>
        /// <returns></returns>
        public Node nodeCreate(float x, float y, string nm, string guid, NodeEditSystemData s)
        {
            // The id is taken from idcounter before it is incremented, so successive nodes get 0,
            // 1, 2 and so on. The log shows the counter after the increment. If guid is already
            // registered, AddNodes replaces that node in place.
            var nodeData = new RootManagerDataNode(idcounter, guid);
            nodeData.Name = nm;
            var node = new Node(x, y, nodeData, this);
            AddNodes(node);
            idcounter++;
            Debug.Log(string.Format("nodeCreate= {0}x{1}({2})={3}", x, y, nm, idcounter));
            return node;
        }
        /// <summary>
        /// ノードをコピー
        /// </summary>
        /// <param name="nd">元</param>
        /// <returns></returns>
        public Node nodeCopy(Node nd)
        {
            // The copy gets the next id and a new GUID, so AddNodes registers it as a separate
            // node instead of replacing the original. Its position, group data and data are copied
            // as the Node copy constructor does.
            var copy = new Node(nd);
            copy.data.id = idcounter;
            copy.data.guid = System.Guid.NewGuid().ToString();
            AddNodes(copy);
            idcounter++;
            Debug.Log(string.Format("nodeCopy= {0}", idcounter));
            return copy;
        }
        /// <summary>
        /// ノードをリセットする
        /// </summary>
        /// <param name="i">ID</param>
        /// <param name="guid">guid</param>
        /// <param name="nm">名前</param>
        public Node nodeReset(int i, string guid, string nm)
        {
            // Keeps the Node object, its position and its group fields, but replaces its data with
            // a fresh object that has the given id, the same guid and the name nm. Returns null if
            // the guid is not registered.
            if (_nodeDB.ContainsKey(guid))
            {
                var cur = _nodeDB[guid];
                cur.data = new RootManagerDataNode(i, guid);
                cur.data.Name = nm;
                return cur;
            }
            return null;
        }
        /// <summary>
        /// ノードを削除する
        /// </summary>
        /// <param name="nd">ノード</param>
        public void nodeDelete(Node nd)
        {
            // Links pointing at nd are cleared on every node first. The removal happens after the
            // loop because RemoveNodes changes the nodes list being enumerated. An unregistered
            // node is left alone, but the deletion is still logged.
            var guid = nd.data.guid;
            if (_nodeDB.ContainsKey(guid))
            {
                foreach (var node in nodes)
                {
                    node.delTargets(nd);
                }
                RemoveNodes(nd);
            }
            Debug.Log("Delete= " + guid);
        }
        /// <summary>
        /// ノードをクリアする
        /// </summary>
        public void ClearNodes()
        {
            // idcounter is not reset, so ids for later nodes continue from the previous count.
            nodes.Clear();
            _nodeDB.Clear();
        }
        /// <summary>
        /// ノードのリストをセットする
        /// </summary>
        /// <param name="nd">ノードのリスト</param>
        public void SeNodes(List<Node> nd)
        {
            // Adopts the given list itself, so later changes made through this object change the
            // caller's list. The index is then rebuilt; Dictionary.Add throws if two nodes in the
            // list share a guid.
            nodes = nd;
            _nodeDB.Clear();
            foreach (var n in nodes)
            {
                _nodeDB.Add(n.data.guid, n);
            }
        }
        /// <summary>
        /// ノードを加える
        /// </summary>
        /// <param name="nd">ノード</param>
        public void AddNodes(Node nd)
        {
            // A duplicate guid replaces the existing entry at the same list position, which keeps
            // the order and avoids a second entry. A new guid is appended at the end.
            if(_nodeDB.ContainsKey(nd.data.guid))
            {
                var id = nodes.FindIndex(a => a.data.guid == nd.data.guid);
                nodes[id] = nd;
                _nodeDB[nd.data.guid] = nd;
            }
            else
            {
                nodes.Add(nd);
                _nodeDB.Add(nd.data.guid, nd);
            }
        }
        /// <summary>
        /// ノードを削除する
        /// </summary>
        /// <param name="nd">ノード</param>
        public void RemoveNodes(Node nd)
        {
            // List.Remove finds the node by reference, because Node does not override Equals.
            // Removing a guid from the dictionary that is not there does nothing.
            nodes.Remove(nd);
            _nodeDB.Remove(nd.data.guid);
        }
        /// <summary>
        /// データを返す
        /// </summary>
        /// <param name="guid">id</param>
        /// <returns></returns>
        public Node FindNodes(string guid)
        {
            // Returns null for a guid that is not registered.
            if (_nodeDB.ContainsKey(guid))
                return _nodeDB[guid];
            return null;
        }
        /// <summary>
        /// Scans every registered node linearly and returns the first one whose data.id matches, or
        /// null if there is none.
        /// </summary>
        public Node FindNodes(int id)
        {
            foreach(var n in _nodeDB.Values)
            {
                if (n.data.id == id) return n;
            }
            return null;
        }
        /// <summary>
        /// 列挙しやすいように
        /// </summary>
        public Dictionary<string, Node>.ValueCollection NodeValues
        {
            // This is a live view of the index rather than a copy; adding or removing nodes while
            // enumerating it throws.
            get { return _nodeDB.Values; }
        }
    }
}
