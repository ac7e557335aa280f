/*
 * Turns a cut-based scene script, given as a file path, into a ViewControlRoot holding one
 * ViewControlDataLoad per cut. getDecodeExec and setDecodeParsTxt first have XmlPreProcess expand
 * the file's imports into text pieces, join them, and pass the text to execParsing, which walks
 * every Cut element in document order. Each cut starts as a fresh object or as a copy of an
 * earlier cut, chosen by its type attribute. parseStandard then applies each child element to it
 * through the valueSetter family, which keeps the inherited value when an attribute is missing or
 * empty. Vectors and colours are written as numbers joined by 'x' and split by getXparse, and any
 * exception inside execParsing makes it return null.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using System.Security;
using System.Globalization;

namespace CoreSystem.AdvSystem
{
	public class XmlDecoder
	{
		/// <summary>
		/// Passed as the z offset for image positions, image and sprite moves and light positions,
		/// while camera positions and camera moves use 0 instead.
		/// </summary>
		private float m_zero = 989.092f;		// Optimize表示座標判定用の無効値//
		public bool isProg = true;				// 処理を通すかの判定//
		public ViewControlRoot cutdata;			// アウトプットデータ//
		/// <summary>
		/// These are the names an ease attribute may hold. getAvgViewImageMoveData matches the text
		/// to them exactly and stores the member's position as moveMode, so easeInQuad is 0 and
		/// punch is 33, and reordering the members changes the stored numbers.
		/// </summary>
		public enum typeString{					// ファイル内に使われる文字列//
			easeInQuad,
			easeOutQuad,
			easeInOutQuad,
			easeInCubic,
			easeOutCubic,
			easeInOutCubic,
			easeInQuart,
			easeOutQuart,
			easeInOutQuart,
			easeInQuint,
			easeOutQuint,
			easeInOutQuint,
			easeInSine,
			easeOutSine,
			easeInOutSine,
			easeInExpo,
			easeOutExpo,
			easeInOutExpo,
			easeInCirc,
			easeOutCirc,
			easeInOutCirc,
			linear,
			spring,
			easeInBounce,
			easeOutBounce,
			easeInOutBounce,
			easeInBack,
			easeOutBack,
			easeInOutBack,
			easeInElastic,
			easeOutElastic,
			easeInOutElastic,
			shake,
			punch,
		}
		public enum loopString{
			none,
			loop,
			pingPong,
		}

		public XmlDecoder(){//初期化//
			cutdata = new ViewControlRoot();
		}
		private int m_importCount;				// インポートサイクルを防ぐ為のカウント//
		public bool logOutEnable = false;
		private void logOut(string s){
		}
		/// <summary>
		/// Results go into the new object root, not into cutdata, so the count logged here is
		/// cutdata's and not the file's.
		/// </summary>
		public ViewControlRoot getDecodeExec(string inFile){//データ読み込み//
			ViewControlRoot root = new ViewControlRoot();
			// execParsing later overwrites this with the name including its extension, so
			// "scenes/a.xml" gives "a" here and "a.xml" after parsing.
			root.fileName = System.IO.Path.GetFileNameWithoutExtension(inFile);
			setDecodeParsTxt(inFile,root);
			logOut("onSaveAsBytes(" + cutdata.cuts.Count + ")=" + inFile );
			return root;
		}
		public void setDecodeParsTxt(string fn,ViewControlRoot outobj){//テキストを変換（パブリック）//
			// Imports are resolved before any XML parsing, so the joined text must form one
			// well-formed document with a single root. Otherwise execParsing catches the load
			// error and leaves outobj with no cuts.
			List<string> pieces = setPreDecodeTxt(fn);
			string text = string.Empty;
			foreach(string piece in pieces){
				text += piece;
			}
			// The returned stage, or null on failure, is dropped here, so callers see the outcome
			// only through outobj.
			execParsing(outobj,text,fn);
		}
		public List<string> setPreDecodeTxt(string fn){//__import読み込みテキストの構築//
			List<string> outobj = new List<string>();
			m_importCount = 0;
			XmlPreProcess proc = new XmlPreProcess();
			proc.setImportTxt(fn,outobj,false);
			return outobj;
		}
		/// <summary>
		/// Returns the attribute's text when it is present and non-empty, and otherwise the
		/// fallback s. Callers pass the current value to keep it or a literal to reset it: with no
		/// "file" attribute, valueSetter("a","file",n) gives "a", and file="" also gives "a".
		/// </summary>
		public string valueSetter(string s,string tg, XmlNode n){
			if(n.Attributes[tg]!=null){//text設定//
				if(!string.IsNullOrEmpty(n.Attributes[tg].Value)){//比較差し戻し//
					return n.Attributes[tg].Value;
				}
			}
			return s;//差し戻し//
		}
		/// <summary>
		/// bool.Parse accepts only true or false, in any case and with surrounding whitespace. Any
		/// other text throws, and inside execParsing that makes the whole file decode to null.
		/// </summary>
		public bool valueSetter(bool s,string tg, XmlNode n){
			if(n.Attributes[tg]!=null){//text設定//
				if(!string.IsNullOrEmpty(n.Attributes[tg].Value)){//比較差し戻し//
					return bool.Parse(n.Attributes[tg].Value);
				}
			}
			return s;//差し戻し//
		}
		/// <summary>
		/// int.Parse rejects decimals, so a value such as "1.5" throws and ends the parse.
		/// </summary>
		public int valueSetter(int s,string tg, XmlNode n){
			if(n.Attributes[tg]!=null){//text設定//
				if(!string.IsNullOrEmpty(n.Attributes[tg].Value)){//比較差し戻し//
					return int.Parse(n.Attributes[tg].Value);
				}
			}
			return s;//差し戻し//
		}
		public float valueSetter(float s,string tg, XmlNode n){
			if(n.Attributes[tg]!=null){//text設定//
				if(!string.IsNullOrEmpty(n.Attributes[tg].Value)){//比較差し戻し//
					// Scripts write a dot as the decimal mark, whatever the system's culture.
					return float.Parse(n.Attributes[tg].Value, CultureInfo.InvariantCulture);
				}
			}
			return s;//差し戻し//
		}
		/// <summary>
		/// InnerText joins the text of all descendants, so markup inside a Name or Text contributes
		/// only its text. An empty element yields string.Empty.
		/// </summary>
		public string valueSetterInner(XmlNode n){
			if(n.InnerText != null){//text設定//
				if(!string.IsNullOrEmpty(n.InnerText)){//比較差し戻し//
					return n.InnerText;
				}
			}
			return string.Empty;//空白差し戻し//
		}
		/// <summary>
		/// Builds one choice: i becomes its id, the enable, label and file attributes override the
		/// ViewSelectData defaults, and the element's own text becomes its text.
		/// </summary>
		public ViewSelectData valueSetterSelecter(XmlNode n,int i){
			ViewSelectData data = new ViewSelectData();
			data.id = i;
			data.enable = valueSetter(data.enable,"enable", n);
			data.jumplabel = valueSetter(data.jumplabel,"label", n);
			data.jumpfile = valueSetter(data.jumpfile,"file", n);
			data.text = valueSetterInner(n);
			return data;
		}
		/// <summary>
		/// Fills outobj.cuts from preprocessed XML text and returns the last working stage, which
		/// is null when the document has no Cut elements. Any exception, such as from malformed
		/// XML, a Cut without a type attribute or a bad number, is caught and gives null, leaving
		/// outobj with the cuts added so far. Three stages carry state between cuts: before_stage
		/// holds the latest exp template, controlStage the latest cut that was neither control nor
		/// select, and temp_stage the cut being built.
		/// </summary>
		public ViewControlDataLoad execParsing(ViewControlRoot outobj,string inobj,string fn){//前処理済みを展開//
			int cutIndex = 0;
			try{
			bool controlCutFlag = false;		// フラグを引き継ぐ//
			ViewControlDataLoad controlStage = null;// 受け継いでいるステージがあれば引き渡す//
			ViewControlDataLoad before_stage = null;// 受け継いでいるステージがあれば引き渡す//
			// Clearing first lets a root be decoded again without keeping its old cuts.
			outobj.cuts.Clear();			// 一度内容を消す//
			int count = 0;					// カットカウンタ//
			int lastNew = -1;				// new以上のアドレス//
			bool name_enable = false;		// Nameを表示しない//
			bool text_enable = false;		// Textを表示しない//
			ViewControlDataLoad temp_stage = null;
			outobj.fileName = System.IO.Path.GetFileName(fn);//受け渡しファイル名//
			XmlDocument xdoc = new XmlDocument();
			// With no resolver, external DTDs and entities referenced by the script are not
			// fetched.
			xdoc.XmlResolver = null;
			xdoc.Load(new StringReader(inobj));
			XmlNode root = xdoc.DocumentElement;//ルート//
			// An optional event attribute on the root element is copied once for the whole file.
			XmlNode rootevent = root.Attributes["event"];//ファイルに付随するイベント//
			if(rootevent!=null){
				outobj.fileEvent = rootevent.Value;
			}
			// Matches Cut elements at any depth, in document order.
			XmlNodeList list = xdoc.GetElementsByTagName("Cut");//検索
			for (int i = 0; i < list.Count; i++){
			cutIndex = i;
			XmlNode node = list[i];
			// A Cut with no type attribute throws here, and the catch below returns null. An
			// unrecognised type leaves temp_stage pointing at the previous cut's working object,
			// which is then edited again; on the first cut that object is null and the parse
			// fails.
			string cuttype = node.Attributes["type"].Value;
			lastNew = -1;
			if(cuttype == "exp"){//exp//
				// Once set, this flag stays on for the rest of the file, so every later "new" cut
				// inherits from the last exp template.
				controlCutFlag = true;
				// An exp cut is a template: it starts empty, is never added to cuts and does not
				// advance count, and its finished state becomes before_stage.
				temp_stage = new ViewControlDataLoad();
			}else if(cuttype == "new"){
				// Before any exp cut, a new cut starts from defaults. After one, it starts from
				// the latest template, not from the previous cut.
				if(controlCutFlag){//exp//
					temp_stage = new ViewControlDataLoad(before_stage);
				}else{//new//
					temp_stage = new ViewControlDataLoad();
				}
			}else if(cuttype == "over"){
				// An over cut continues from the latest ordinary cut, so control and select cuts
				// in between are passed over. With no ordinary cut yet, it starts empty.
				if(controlStage!=null){//over//
					temp_stage = new ViewControlDataLoad(controlStage);
				}else{
					temp_stage = new ViewControlDataLoad();
				}
			}else if(cuttype == "control"){
				// A control cut starts empty and never becomes controlStage.
				temp_stage = new ViewControlDataLoad();
				temp_stage.controlCut = true;
			}else if(cuttype == "select"){
				// A select cut builds on the latest ordinary cut and keeps its window and effect,
				// because the resets below skip select cuts.
				temp_stage = new ViewControlDataLoad(controlStage);
				temp_stage.select_enable = true;
			}
			// Templates skip these header attributes, and every other cut reads them with the
			// inherited values as fallback.
			if(cuttype != "exp"){
				temp_stage.cutTag = valueSetter(temp_stage.cutTag,"mode",node);
				temp_stage.cutLine = valueSetter(temp_stage.cutLine,"cutLine",node);
				cutIndex = temp_stage.cutLine;
				temp_stage.fileTag = valueSetter(temp_stage.fileTag,"filetag",node);
				temp_stage.subTitle = valueSetter(temp_stage.subTitle,"subtitle",node);
			}
			// These three calls run on every cut, copied ones included, before any child is
			// applied, so child elements build on what they leave.
			temp_stage.clearJump();
			temp_stage.audio.Reset();
			temp_stage.clearMove();
			logOut("Cut= " + count);
			name_enable = false;
			text_enable = false;
			// Window and effect are reset for every cut except select, so window_enable stays
			// false unless a Window, WindowEnable or Text child turns it on.
			if(!temp_stage.select_enable){
				temp_stage.window.Reset();
				temp_stage.effect.Reset();
				temp_stage.window_enable = false;
			}
			var subnodes = node.ChildNodes;
			// Children are applied in document order, so a later element overrides an earlier one
			// that sets the same field. The ref flags record whether a name or text was set.
			foreach(XmlNode itr in subnodes){//標準ノードチェック//
				parseStandard(temp_stage,itr,ref name_enable,ref text_enable);
			}
			// The cut's option attribute, or an empty string, goes to OnCutEnd after all children,
			// so the handler sees the finished stage.
			XmlTagEvent.OnCutEnd(valueSetter(string.Empty,"option",node),temp_stage);
			//値の復元//
			if(cuttype == "exp"){//exp//
				before_stage = new ViewControlDataLoad(temp_stage);
			}else{
				if(!temp_stage.select_enable){
					// Name and text survive only when a Name or Text child set a non-empty value
					// in this cut, so a copied stage does not repeat the previous line.
					if(!name_enable){
						temp_stage.window.name = string.Empty;
					}
					if(!text_enable){
						temp_stage.window.text = string.Empty;
					}
				}
				// count is this cut's index in cuts before it is added, so the third stored cut
				// registers its label at 2.
				if(!string.IsNullOrEmpty(temp_stage.labelname)){
					outobj.setLabel(count,temp_stage.labelname);
				}
				if(lastNew < 0){
					outobj.cuts.Add(temp_stage.Optimization());
				}else{
					outobj.cuts[lastNew] = temp_stage.Optimization();
				}
				// Only cuts that are neither control nor select become the base for later over and
				// select cuts.
				if(!temp_stage.controlCut){
					if(!temp_stage.select_enable){
						controlStage = new ViewControlDataLoad(temp_stage);//new の一個前にもどる//
					}
				}
				count ++;
				// count is written after each stored cut, so outobj.count matches the number of
				// cuts added even if a later cut fails.
				outobj.count = count;
				temp_stage.controlCall = 0;
			}
			}
			// This is the working object of the last Cut, which may be an exp template rather than
			// a stored cut.
			return temp_stage;
			}catch(Exception){
				return null;
			}
		}
		/// <summary>
		/// Applies one child element of a Cut to stage, chosen by its exact, case-sensitive element
		/// name. Unknown names and whitespace, text and comment nodes fall to default and change
		/// nothing. isname and istext are only ever set to true here, so the caller resets them for
		/// each cut. Numbered variants differ only in the slot index they pass.
		/// </summary>
		public void parseStandard(ViewControlDataLoad stage,XmlNode nd,ref bool isname,ref bool istext){//ステージ値を反映//
			// Trailing commas and semicolons are trimmed from text bodies, so "Hello,;" becomes
			// "Hello".
			char[] option_t = new char[]{ ',' , ';' };//分割オプション//
			string tempstr;					// 一時的に格納して比較するオブジェクト//

			switch(nd.Name){
				case "SaveFileTag":
				// This appends every time, so two SaveFileTag elements add the marker twice.
				stage.fileTag = stage.fileTag + "saveTagControl;";
				break;
				case "ControlCall":
				stage.controlCall = valueSetter(stage.controlCall,"type",nd);
				break;
				//Image--------------------------------------------------------------------
				case "SpriteClearALL":
					stage.bg3dimage.image = string.Empty;
					stage.bgimage.Clear();
					stage.mainimage.Clear();
					stage.subimage.Clear();
				break;
				case "BgSpriteClear":
					stage.bgimage.Clear();
				break;
				case "SpriteClear":
					stage.mainimage.Clear();
				break;
				case "SubSpriteClear":
					stage.subimage.Clear();
				break;
				// Removes the slot with that id from mainimage, and a missing slot changes
				// nothing. Only ids 0 to 9 have clear and move tags, while the Sprite_ set tags
				// reach 19.
				case "SpriteClear_0":
					ClearViewImageData(stage.mainimage,nd,0);
				break;
				case "SpriteClear_1":
					ClearViewImageData(stage.mainimage,nd,1);
				break;
				case "SpriteClear_2":
					ClearViewImageData(stage.mainimage,nd,2);
				break;
				case "SpriteClear_3":
					ClearViewImageData(stage.mainimage,nd,3);
				break;
				case "SpriteClear_4":
					ClearViewImageData(stage.mainimage,nd,4);
				break;
				case "SpriteClear_5":
					ClearViewImageData(stage.mainimage,nd,5);
				break;
				case "SpriteClear_6":
					ClearViewImageData(stage.mainimage,nd,6);
				break;
				case "SpriteClear_7":
					ClearViewImageData(stage.mainimage,nd,7);
				break;
				case "SpriteClear_8":
					ClearViewImageData(stage.mainimage,nd,8);
				break;
				case "SpriteClear_9":
					ClearViewImageData(stage.mainimage,nd,9);
				break;
				// Background slots get the pivot (0.5, 0.5) when first created, main sprites below
				// get (0.5, 0.0) and sub sprites (0.5, 0.5).
				case "BgSprite_0":
					SetViewImageData(stage.bgimage,nd,0,0.5f,0.5f);
				break;
				case "BgSprite_1":
					SetViewImageData(stage.bgimage,nd,1,0.5f,0.5f);
				break;
				case "BgSprite_2":
					SetViewImageData(stage.bgimage,nd,2,0.5f,0.5f);
				break;
				case "BgSprite_3":
					SetViewImageData(stage.bgimage,nd,3,0.5f,0.5f);
				break;
				case "BgSprite_4":
					SetViewImageData(stage.bgimage,nd,4,0.5f,0.5f);
				break;
				case "BgSprite_5":
					SetViewImageData(stage.bgimage,nd,5,0.5f,0.5f);
				break;
				case "BgSprite_6":
					SetViewImageData(stage.bgimage,nd,6,0.5f,0.5f);
				break;
				case "BgSprite_7":
					SetViewImageData(stage.bgimage,nd,7,0.5f,0.5f);
				break;
				// A move tag creates the slot if it does not exist yet, then appends one move to
				// it, using the m_zero z offset like image positions.
				case "BgSpriteM_0":
					getAvgViewImageMoveData(searchViewImageData(stage.bgimage,0),nd,m_zero);
				break;
				case "BgSpriteM_1":
					getAvgViewImageMoveData(searchViewImageData(stage.bgimage,1),nd,m_zero);
				break;
				case "BgSpriteM_2":
					getAvgViewImageMoveData(searchViewImageData(stage.bgimage,2),nd,m_zero);
				break;
				case "BgSpriteM_3":
					getAvgViewImageMoveData(searchViewImageData(stage.bgimage,3),nd,m_zero);
				break;
				case "BgSpriteM_4":
					getAvgViewImageMoveData(searchViewImageData(stage.bgimage,4),nd,m_zero);
				break;
				case "BgSpriteM_5":
					getAvgViewImageMoveData(searchViewImageData(stage.bgimage,5),nd,m_zero);
				break;
				case "BgSpriteM_6":
					getAvgViewImageMoveData(searchViewImageData(stage.bgimage,6),nd,m_zero);
				break;
				case "BgSpriteM_7":
					getAvgViewImageMoveData(searchViewImageData(stage.bgimage,7),nd,m_zero);
				break;
				case "Sprite_0":
					SetViewImageData(stage.mainimage,nd,0,0.5f,0.0f);
				break;
				case "Sprite_1":
					SetViewImageData(stage.mainimage,nd,1,0.5f,0.0f);
				break;
				case "Sprite_2":
					SetViewImageData(stage.mainimage,nd,2,0.5f,0.0f);
				break;
				case "Sprite_3":
					SetViewImageData(stage.mainimage,nd,3,0.5f,0.0f);
				break;
				case "Sprite_4":
					SetViewImageData(stage.mainimage,nd,4,0.5f,0.0f);
				break;
				case "Sprite_5":
					SetViewImageData(stage.mainimage,nd,5,0.5f,0.0f);
				break;
				case "Sprite_6":
					SetViewImageData(stage.mainimage,nd,6,0.5f,0.0f);
				break;
				case "Sprite_7":
					SetViewImageData(stage.mainimage,nd,7,0.5f,0.0f);
				break;
				case "Sprite_8":
					SetViewImageData(stage.mainimage,nd,8,0.5f,0.0f);
				break;
				case "Sprite_9":
					SetViewImageData(stage.mainimage,nd,9,0.5f,0.0f);
				break;
				case "Sprite_10":
					SetViewImageData(stage.mainimage,nd,10,0.5f,0.0f);
				break;
				case "Sprite_11":
					SetViewImageData(stage.mainimage,nd,11,0.5f,0.0f);
				break;
				case "Sprite_12":
					SetViewImageData(stage.mainimage,nd,12,0.5f,0.0f);
				break;
				case "Sprite_13":
					SetViewImageData(stage.mainimage,nd,13,0.5f,0.0f);
				break;
				case "Sprite_14":
					SetViewImageData(stage.mainimage,nd,14,0.5f,0.0f);
				break;
				case "Sprite_15":
					SetViewImageData(stage.mainimage,nd,15,0.5f,0.0f);
				break;
				case "Sprite_16":
					SetViewImageData(stage.mainimage,nd,16,0.5f,0.0f);
				break;
				case "Sprite_17":
					SetViewImageData(stage.mainimage,nd,17,0.5f,0.0f);
				break;
				case "Sprite_18":
					SetViewImageData(stage.mainimage,nd,18,0.5f,0.0f);
				break;
				case "Sprite_19":
					SetViewImageData(stage.mainimage,nd,19,0.5f,0.0f);
				break;
				case "SpriteM_0":
					getAvgViewImageMoveData(searchViewImageData(stage.mainimage,0),nd,m_zero);
				break;
				case "SpriteM_1":
					getAvgViewImageMoveData(searchViewImageData(stage.mainimage,1),nd,m_zero);
				break;
				case "SpriteM_2":
					getAvgViewImageMoveData(searchViewImageData(stage.mainimage,2),nd,m_zero);
				break;
				case "SpriteM_3":
					getAvgViewImageMoveData(searchViewImageData(stage.mainimage,3),nd,m_zero);
				break;
				case "SpriteM_4":
					getAvgViewImageMoveData(searchViewImageData(stage.mainimage,4),nd,m_zero);
				break;
				case "SpriteM_5":
					getAvgViewImageMoveData(searchViewImageData(stage.mainimage,5),nd,m_zero);
				break;
				case "SpriteM_6":
					getAvgViewImageMoveData(searchViewImageData(stage.mainimage,6),nd,m_zero);
				break;
				case "SpriteM_7":
					getAvgViewImageMoveData(searchViewImageData(stage.mainimage,7),nd,m_zero);
				break;
				case "SpriteM_8":
					getAvgViewImageMoveData(searchViewImageData(stage.mainimage,8),nd,m_zero);
				break;
				case "SpriteM_9":
					getAvgViewImageMoveData(searchViewImageData(stage.mainimage,9),nd,m_zero);
				break;
				case "SubSprite_0":
					SetViewImageData(stage.subimage,nd,0,0.5f,0.5f);
				break;
				case "SubSprite_1":
					SetViewImageData(stage.subimage,nd,1,0.5f,0.5f);
				break;
				case "SubSprite_2":
					SetViewImageData(stage.subimage,nd,2,0.5f,0.5f);
				break;
				case "SubSprite_3":
					SetViewImageData(stage.subimage,nd,3,0.5f,0.5f);
				break;
				case "SubSprite_4":
					SetViewImageData(stage.subimage,nd,4,0.5f,0.5f);
				break;
				case "SubSprite_5":
					SetViewImageData(stage.subimage,nd,5,0.5f,0.5f);
				break;
				case "SubSprite_6":
					SetViewImageData(stage.subimage,nd,6,0.5f,0.5f);
				break;
				case "SubSprite_7":
					SetViewImageData(stage.subimage,nd,7,0.5f,0.5f);
				break;
				case "SubSprite_8":
					SetViewImageData(stage.subimage,nd,8,0.5f,0.5f);
				break;
				case "SubSprite_9":
					SetViewImageData(stage.subimage,nd,9,0.5f,0.5f);
				break;
				// Camera position and rotation take no z offset, and an absent attribute keeps the
				// inherited value.
				case "CameraPos":
					stage.camrrapos.transform.position = valueSetterVecA(stage.camrrapos.transform.position,"pos",nd,0.0f);
					stage.camrrapos.transform.rotation = valueSetterVecA(stage.camrrapos.transform.rotation,"rot",nd,0.0f);
				break;
				// Camera moves also use a zero z offset, unlike sprite moves.
				case "CameraPosM":
					getAvgViewImageMoveData(stage.camrrapos,nd,0.0f);
				break;
				case "FollowCamera":
					stage.followCamera = valueSetter(stage.followCamera, "enable",nd);
				break;
				// Each light is switched off unless the element has a val attribute.
				case "DirectLight"://ディレクトライト//
					getavgViewLightData(stage.lights.direct,nd);
				break;
				case "PointLight"://ポイントライト//
					getavgViewLightData(stage.lights.point,nd);
				break;
				case "SpotLightLeft"://スポットライト//
					getavgViewLightData(stage.lights.spotL,nd);
				break;
				case "SpotLightRight"://スポットライト//
					getavgViewLightData(stage.lights.spotR,nd);
				break;
				// FixImage sets every field from this element alone: an absent attribute gives the
				// literal default written here, not the inherited value, and fix_enable is always
				// set.
				case "FixImage":
					stage.effect.fix_enable = true;
					stage.effect.fix_image = valueSetter(string.Empty , "file" , nd);
					stage.effect.fix_mask = valueSetter("ru_00" , "mask",nd);
					stage.effect.fix_type = valueSetter(0,"type", nd);
					stage.effect.fix_time = valueSetter(1f, "time",nd);
					stage.effect.fix_delay = valueSetter(0f, "delay",nd);
					stage.effect.fix_alpha = valueSetter(1, "alpha",nd);
					stage.effect.fix_color = valueSetterColorA(ColorSerializer.white, "color",nd);
				break;
				// FaceImage turns the face image on even when no file is given, and absent
				// attributes keep the inherited values.
				case "FaceImage":
					stage.window.faceimage_enable = true;
					stage.window.faceimage = valueSetter(stage.window.faceimage, "file",nd);
					stage.window.addimage[0] = valueSetter(stage.window.addimage[0], "add0",nd);
					stage.window.addimage[1] = valueSetter(stage.window.addimage[1], "add1",nd);
					stage.window.facepos.position = valueSetterVecA(stage.window.facepos.position, "pos",nd,0.0f);
					stage.window.facepos.rotation = valueSetterVecA(stage.window.facepos.rotation, "rot",nd,0.0f);
					stage.window.facepos.scale = valueSetterVecA(stage.window.facepos.scale, "scale",nd,0.0f);
				break;
				case "Window":
				tempstr = valueSetter(string.Empty ,"default", nd);
				if(string.IsNullOrEmpty(tempstr)){
					stage.window.windowimage = valueSetter(stage.window.windowimage, "file", nd);
					stage.window_enable = valueSetter(stage.window_enable, "enable", nd);
				}else{
					stage.window.windowimage = valueSetter(stage.window.windowimage, "file", nd);
					stage.window_enable = valueSetter(stage.window_enable, "enable", nd);
				}
				break;
				case "WindowImage":
				stage.window.windowimage = valueSetter(stage.window.windowimage, "file", nd);
				break;
				case "WindowEnable":
				stage.window_enable = valueSetter(stage.window_enable, "enable", nd);
				break;
				// A Name with empty text clears the name but leaves isname unchanged.
				case "Name":
					stage.window.name = valueSetterInner(nd);
					if(!string.IsNullOrEmpty(stage.window.name)){isname = true;}
				break;
				case "Text":
					// OnInitText runs before any other attribute is read, so the handler sees the
					// inherited stage plus earlier children. The name and voice attributes default
					// to empty, so a Text without them clears a name set by an earlier Name
					// element and clears the voice file, while isname stays true.
					XmlTagEvent.OnInitText(valueSetter(string.Empty ,"init", nd),stage);
					stage.window.name = valueSetter(string.Empty ,"name", nd);
					if(!string.IsNullOrEmpty(stage.window.name)){isname = true;}
					stage.audio.voice.file = valueSetter(string.Empty ,"voice", nd);
					stage.audio.voice.tag = stage.window.name;
					stage.window.windowimage = valueSetter(stage.window.windowimage, "window", nd);
					stage.window.faceimage = valueSetter(stage.window.faceimage, "facefile", nd);
					stage.window.addimage[0] = valueSetter(stage.window.addimage[0], "faceadd0", nd);
					stage.window.addimage[1] = valueSetter(stage.window.addimage[1], "faceadd1", nd);
					// Face display is switched on when any face image field is non-empty,
					// including values inherited from a copied stage. It is never switched off
					// here.
					if(!string.IsNullOrEmpty(stage.window.faceimage) || !string.IsNullOrEmpty(stage.window.addimage[0]) || !string.IsNullOrEmpty(stage.window.addimage[1])){
						stage.window.faceimage_enable = true;
					}
					stage.window.facepos.position = valueSetterVecA(stage.window.facepos.position, "facepos", nd, 0.0f);
					stage.window.facepos.rotation = valueSetterVecA(stage.window.facepos.rotation, "facerot", nd, 0.0f);
					stage.window.facepos.scale = valueSetterVecA(stage.window.facepos.scale, "facescale", nd, 0.0f);
					// Non-empty body text turns the window on and marks istext. Only commas and
					// semicolons are trimmed, so "Hi ;" becomes "Hi " with its space, and a body
					// of only ",;" still sets istext while leaving empty text.
					tempstr = valueSetterInner(nd);
					if(!string.IsNullOrEmpty(tempstr)){
						stage.window_enable = true;
						tempstr = nd.InnerText;
						tempstr = tempstr.TrimEnd(option_t);
						istext = true;
						stage.window.text = tempstr;
	                }
					stage.window.option = valueSetter(string.Empty ,"option", nd);
				break;
				// String slots trim whitespace first, then commas and semicolons, so "abc,; "
				// becomes "abc". An empty body leaves the inherited string.
				case "String0":
					tempstr = valueSetterInner(nd);
					if(!string.IsNullOrEmpty(tempstr)){
						tempstr = nd.InnerText.TrimEnd();
						tempstr = tempstr.TrimEnd(option_t);
						stage.window.str[0] = tempstr;
	                }
				break;
				case "String1":
					tempstr = valueSetterInner(nd);
					if(!string.IsNullOrEmpty(tempstr)){
						tempstr = nd.InnerText.TrimEnd();
						tempstr = tempstr.TrimEnd(option_t);
						stage.window.str[1] = tempstr;
	                }
				break;
				case "String2":
					tempstr = valueSetterInner(nd);
					if(!string.IsNullOrEmpty(tempstr)){
						tempstr = nd.InnerText.TrimEnd();
						tempstr = tempstr.TrimEnd(option_t);
						stage.window.str[2] = tempstr;
	                }
				break;

				//Trans--------------------------------------------------------------------
				case "Trans":
					stage.effect.transfx_enabled = true;
					stage.effect.transfx_mask = valueSetter(stage.effect.transfx_mask, "mask",nd);
					stage.effect.transfx_time = valueSetter(stage.effect.transfx_time, "time",nd);
					stage.effect.transfx_type = valueSetter(stage.effect.transfx_type, "type",nd);
				break;
				case "TransTime":
					stage.effect.transfx_time = valueSetter(stage.effect.transfx_time, "time",nd);
				break;
				case "TransImage":
					stage.effect.fixeffect = valueSetter(stage.effect.fixeffect, "file",nd);
				break;
				//FX--------------------------------------------------------------------
				case "Effects":
				tempstr = valueSetter(string.Empty ,"default", nd);
				if(string.IsNullOrEmpty(tempstr)){
					stage.effect.fixdis_enabled = valueSetter(stage.effect.fixdis_enabled,"enable", nd);
					stage.effect.fixdis_type = valueSetter(stage.effect.fixdis_type,"type", nd);
					stage.effect.fixdis_time = valueSetter(stage.effect.fixdis_time,"time", nd);
					stage.effect.fixdis_speed = valueSetter(stage.effect.fixdis_speed,"speed", nd);
					stage.effect.fixdis_trans.position = valueSetterVecA(stage.effect.fixdis_trans.position, "pos",nd,0.0f);
					stage.effect.fixdis_trans.rotation = valueSetterVecA(stage.effect.fixdis_trans.rotation, "rot",nd,0.0f);
					stage.effect.fixdis_trans.scale = valueSetterVecA(stage.effect.fixdis_trans.scale, "scale",nd,0.0f);
					stage.effect.fixdis_color = valueSetterColorA(stage.effect.fixdis_color, "color",nd);
				}else{
					stage.effect.fixdis_enabled = valueSetter(stage.effect.fixdis_enabled,"enable", nd);
					stage.effect.fixdis_type = valueSetter(stage.effect.fixdis_type,"type", nd);
					stage.effect.fixdis_time = valueSetter(stage.effect.fixdis_time,"time", nd);
					stage.effect.fixdis_speed = valueSetter(stage.effect.fixdis_speed,"speed", nd);
					stage.effect.fixdis_trans.position = valueSetterVecA(stage.effect.fixdis_trans.position, "pos",nd,0.0f);
					stage.effect.fixdis_trans.rotation = valueSetterVecA(stage.effect.fixdis_trans.rotation, "rot",nd,0.0f);
					stage.effect.fixdis_trans.scale = valueSetterVecA(stage.effect.fixdis_trans.scale, "scale",nd,0.0f);
					stage.effect.fixdis_color = valueSetterColorA(stage.effect.fixdis_color,"color", nd);
				}
				break;
				//Particle--------------------------------------------------------------------
				case "Particles":
				tempstr = valueSetter(string.Empty ,"default", nd);
				if(string.IsNullOrEmpty(tempstr)){
					stage.effect.particle_enabled = valueSetter(stage.effect.particle_enabled,"enable", nd);
					stage.effect.particle_type = valueSetter(stage.effect.particle_type,"type", nd);
					stage.effect.particle_time = valueSetter(stage.effect.particle_time,"time", nd);
				}else{
					stage.effect.particle_enabled = valueSetter(stage.effect.particle_enabled,"enable", nd);
					stage.effect.particle_type = valueSetter(stage.effect.particle_type,"type", nd);
					stage.effect.particle_time = valueSetter(stage.effect.particle_time,"time", nd);
				}
				break;
				//Stage--------------------------------------------------------------------
				case "LabelName":
					stage.labelname = valueSetter(stage.labelname , "name",nd);
				break;
				case "JumpLabel":
					stage.jumplabel = valueSetter(stage.jumplabel ,"name" ,nd);
				break;
				case "JumpFile":
					stage.jumpfile = valueSetter(stage.jumpfile , "name" ,nd);
				break;
				case "JumpOption":
					stage.jumpOtption = valueSetter(stage.jumpOtption , "name" ,nd);
				break;
				//Event--------------------------------------------------------------------
				case "PreEventTxt":
					stage.preEvent.func = valueSetter(stage.preEvent.func,"func",nd);
					if(!string.IsNullOrEmpty(nd.InnerText)){
						stage.preEvent.option = new List<string>(nd.InnerText.Split(','));
					}
					stage.preEvent.returnType = false;
				break;
				// A label attribute makes the event return-typed: its comma-separated labels are
				// stored and test is read. Without it, returnType is false and test is left as it
				// was. Without arg, the previous option list stays.
				case "PreEvent":
					stage.preEvent.func = valueSetter(stage.preEvent.func,"func",nd);
					tempstr = valueSetter(string.Empty,"arg",nd);
					if(!string.IsNullOrEmpty(tempstr)){stage.preEvent.option = new List<string>(tempstr.Split(','));}
					tempstr = valueSetter(string.Empty,"label",nd);
					if(!string.IsNullOrEmpty(tempstr)){
						stage.preEvent.returnType = true;
						stage.preEvent.label = new List<string>(tempstr.Split(','));
						stage.preEvent.testMode = valueSetter(stage.preEvent.testMode,"test",nd);
					}else{
						stage.preEvent.returnType = false;
					}
				break;
				// Function and argument handling match PreEvent, but the event is never
				// return-typed, and test is read in every case.
				case "SelectEvent":
					stage.preEvent.func = valueSetter(stage.preEvent.func,"func",nd);
					tempstr = valueSetter(string.Empty,"arg",nd);
					if(!string.IsNullOrEmpty(tempstr)){stage.preEvent.option = new List<string>(tempstr.Split(','));}
					stage.preEvent.returnType = false;
					stage.preEvent.testMode = valueSetter(stage.preEvent.testMode,"test",nd);
				break;
				case "PreWait":
					stage.preWait = valueSetter(stage.preWait,"time",nd);
				break;
				case "PostWait":
					stage.postWait = valueSetter(stage.postWait,"time",nd);
				break;
				//sound--------------------------------------------------------------------
				case "AudioStop":
					stage.audio.bgm.Clear();
					stage.audio.atoms.Clear();
					stage.audio.voiceback.Clear();
					stage.audio.soundstop = true;
					stage.audio.voicestop = true;
				break;
				case "AudioStopWoBgm":
					stage.audio.atoms.Clear();
					stage.audio.voiceback.Clear();
					stage.audio.soundstop = true;
					stage.audio.voicestop = true;
				break;
				// restor defaults to false and delay is zeroed on each Bgm, so neither is
				// inherited.
				case "Bgm":
					stage.audio.bgm.file = valueSetter(stage.audio.bgm.file , "file" ,nd);
					stage.audio.bgm.restor = valueSetter(false , "restor" ,nd);
					stage.audio.bgm.delay = 0.0f;
				break;
				// delay is set after Clear, so the time attribute, or 0, is the value that stays.
				case "BgmStop":
					stage.audio.bgm.Clear();
					stage.audio.bgm.delay = valueSetter(0.0f , "time" ,nd);
				break;
				// All five sound tags append a new entry to the same list in document order, and
				// the number does not pick a slot.
				case "Sound_0":
					SetSoundData(stage.audio.sound,nd);
				break;
				case "Sound_1":
					SetSoundData(stage.audio.sound,nd);
				break;
				case "Sound_2":
					SetSoundData(stage.audio.sound,nd);
				break;
				case "Sound_3":
					SetSoundData(stage.audio.sound,nd);
				break;
				case "Sound_4":
					SetSoundData(stage.audio.sound,nd);
				break;
				case "SoundStop":
					stage.audio.soundstop = true;
				break;
				case "SystemSound":
					stage.audio.systemsound.file = valueSetter(stage.audio.systemsound.file , "file" ,nd);
				break;
				case "Atoms":
					stage.audio.atoms.file = valueSetter(stage.audio.atoms.file , "file" ,nd);
				break;
				case "AtomsStop":
					stage.audio.atoms.Clear();
				break;
				case "Voice":
					stage.audio.voice.file = valueSetter(stage.audio.voice.file , "file" ,nd);
					stage.audio.voice.tag = valueSetter(stage.audio.voice.tag , "name" ,nd);
				break;
				case "VoiceStop":
					stage.audio.voicestop = true;
				break;
				case "BackVoice":
					stage.audio.voiceback.file = valueSetter(stage.audio.voiceback.file , "file" ,nd);
					stage.audio.voiceback.tag = valueSetter(stage.audio.voiceback.tag , "name" ,nd);
				break;
				case "BackVoiceStop":
					stage.audio.voiceback.Clear();
				break;
				//CameraFX--------------------------------------------------------------------
				case "CameraFxEnable":
					stage.effect.cam_efx.enable = valueSetter(stage.effect.cam_efx.enable,"enable", nd);
				break;
				case "CameraFxReset":
					stage.effect.cam_efx.Reset();
				break;
				case "Camfx_blur":
					stage.effect.cam_efx.blur.enable = valueSetter(stage.effect.cam_efx.blur.enable, "enable",nd);
					stage.effect.cam_efx.blur.value0 = valueSetter(stage.effect.cam_efx.blur.value0, "value0",nd);
				break;
				case "Camfx_gray":
					stage.effect.cam_efx.gray.enable = valueSetter(stage.effect.cam_efx.gray.enable, "enable",nd);
					stage.effect.cam_efx.gray.value0 = valueSetter(stage.effect.cam_efx.gray.value0, "value0",nd);
				break;
				case "Camfx_sepia":
					stage.effect.cam_efx.sepia.enable = valueSetter(stage.effect.cam_efx.sepia.enable, "enable",nd);
				break;
				case "Camfx_nega":
					stage.effect.cam_efx.nega.enable = valueSetter(stage.effect.cam_efx.nega.enable, "enable",nd);
				break;
				case "Camfx_glow":
					stage.effect.cam_efx.glow.enable = valueSetter(stage.effect.cam_efx.glow.enable, "enable",nd);
					stage.effect.cam_efx.glow.value0 = valueSetter(stage.effect.cam_efx.glow.value0, "value0",nd);
				break;
				case "Camfx_sunshafts":
					stage.effect.cam_efx.sunshafts.enable = valueSetter(stage.effect.cam_efx.sunshafts.enable, "enable",nd);
					stage.effect.cam_efx.sunshafts.value0 = valueSetter(stage.effect.cam_efx.sunshafts.value0, "value0",nd);
					stage.effect.cam_efx.sunshafts.value1 = valueSetter(stage.effect.cam_efx.sunshafts.value1, "value1",nd);
				break;
				//FaceFX--------------------------------------------------------------------
				case "FaceFxEnable":
					stage.window.faceeffect.enable = valueSetter(stage.window.faceeffect.enable, "enable",nd);
				break;
				case "FaceFxCaneraSync":
					stage.window.faceeffect.sync = valueSetter(stage.window.faceeffect.sync, "enable",nd);
				break;
				case "FaceFxReset":
					stage.window.faceeffect.Reset();
				break;
				case "Facefx_blur":
					stage.window.faceeffect.blur.enable = valueSetter(stage.window.faceeffect.blur.enable, "enable",nd);
					stage.window.faceeffect.blur.value0 = valueSetter(stage.window.faceeffect.blur.value0, "value0",nd);
				break;
				case "Facefx_gray":
					stage.window.faceeffect.gray.enable = valueSetter(stage.window.faceeffect.gray.enable, "enable",nd);
					stage.window.faceeffect.gray.value0 = valueSetter(stage.window.faceeffect.gray.value0, "value0",nd);
				break;
				case "Facefx_sepia":
					stage.window.faceeffect.sepia.enable = valueSetter(stage.window.faceeffect.sepia.enable, "enable",nd);
				break;
				case "Facefx_nega":
					stage.window.faceeffect.nega.enable = valueSetter(stage.window.faceeffect.nega.enable, "enable",nd);
				break;
				//Select--------------------------------------------------------------------
				case "Select_0":
					stage.select.Add(valueSetterSelecter(nd,0));
				break;
				case "Select_1":
					stage.select.Add(valueSetterSelecter(nd,1));
				break;
				case "Select_2":
					stage.select.Add(valueSetterSelecter(nd,2));
				break;
				case "Select_3":
					stage.select.Add(valueSetterSelecter(nd,3));
				break;
				case "Select_4":
					stage.select.Add(valueSetterSelecter(nd,4));
				break;
				case "Select_5":
					stage.select.Add(valueSetterSelecter(nd,5));
				break;
				case "Select_6":
					stage.select.Add(valueSetterSelecter(nd,6));
				break;
				default:
				break;
			}
		}
		/// <summary>
		/// Finds the image with id n, or appends a new default one with that id and returns it,
		/// while n of -1 returns null without touching the list. With ids 0 and 2 present, n=1 adds
		/// a third entry. Images created here keep the ViewImageData default pivot, not the pivot
		/// SetViewImageData assigns.
		/// </summary>
		public ViewImageData searchViewImageData(List<ViewImageData> d,int n){//配列から検索またはキャッシュを生成//
			if(n==-1){ return null;}
			ViewImageData tempd = d.Find(a => a.id == n);
			if(tempd == null){
				tempd = new ViewImageData();
				tempd.id = n;
				d.Add(tempd);
			}
			return tempd;
		}
		/// <summary>
		/// Removes the first image with id n, and nothing happens if there is none.
		/// </summary>
		public void ClearViewImageData(List<ViewImageData> d,XmlNode nd,int n)//配列から検索して削除//
		{
			ViewImageData tempd = d.Find(a => a.id == n);
			if(tempd != null){
				d.Remove(tempd);
			}
		}
		/// <summary>
		/// Sets up slot n of d from nd. A new slot gets the pivot (pw, ph), and its init attribute
		/// is ignored. For an existing slot, no init merges nd's attributes into the current data,
		/// while a numeric init copies that slot into slot n, so init="3" on Sprite_5 copies slot 3
		/// under id 5. An init that is neither "new" nor an integer throws and fails the parse.
		/// </summary>
		public void SetViewImageData(List<ViewImageData> d,XmlNode nd,int n,float pw,float ph){
			ViewImageData data = d.Find(a => a.id == n);
			if(data == null){
				data = new ViewImageData();
				data.pivot.x = pw;
				data.pivot.y = ph;
				data.id = n;
				d.Add(data);
			}else{
				if(nd.Attributes["init"] != null){
					string inits = nd.Attributes["init"].Value;
					// init="new" replaces the slot with a fresh image.
					if(inits == "new"){
						data = new ViewImageData();
						data.pivot.x = pw;
						data.pivot.y = ph;
						data.id = n;
					}else{
						ViewImageData before_data = d.Find(a => a.id == int.Parse(inits));
						data = new ViewImageData(before_data);
						data.id = n;
					}
					// The replacement goes back to the same list position, keeping the list order.
					d[d.FindIndex(a => a.id == n)] = data;
				}
			}
			// Attributes are applied last, so they override both the fresh pivot and any copied
			// values.
			getAvgViewImageData(data,nd);
		}
		/// <summary>
		/// Each call appends a new entry starting from the ValueData defaults, and file and delay
		/// are the only attributes read.
		/// </summary>
		public void SetSoundData(List<ViewAudioData.ValueData> d,XmlNode nd){
			ViewAudioData.ValueData data = new ViewAudioData.ValueData();
			data.file = valueSetter(data.file ,"file" ,nd);
			data.delay = valueSetter(data.delay ,"delay" ,nd);
			d.Add(data);
		}
		/// <summary>
		/// Without a val attribute the light is disabled and its other attributes are ignored, so
		/// they keep their previous values. With it, the position gets the m_zero z offset and the
		/// rotation none, and each absent attribute keeps its previous value.
		/// </summary>
		public void getavgViewLightData(ViewLightData.ValueData d,XmlNode nd){
			if(nd.Attributes["val"]==null){
				d.enable = false;
			}else{
				d.enable = true;
				d.intensity = valueSetter(d.intensity ,"val" ,nd);
				d.position = valueSetterVecA(d.position ,"pos" ,nd,m_zero);
				d.color = valueSetterColorA(d.color ,"color" ,nd);
				d.rotation = valueSetterVecA(d.rotation ,"rot" ,nd,0.0f);
				d.range = valueSetter(d.range ,"range" ,nd);
				d.angle = valueSetter(d.angle ,"angle" ,nd);
			}
		}

		//----------------------------------------------------------------------------------------
		public string[] getDataStringArray(string[] t){//20 個そろえる//
			// Copies up to 20 entries of t and fills the rest with null, cutting off longer input.
			// Three strings give three copies followed by 17 nulls.
			string[] o = new string[20];
			for (int i = 0; i < 20; i++){
				if(i < t.Length){
					o[i] = t[i];
				}else{
					o[i] = null;
				}
			}
			return o;
		}
		private bool checkSplitText(string s){
			// True only for text that is non-empty and neither "null" nor "*".
			return (!string.IsNullOrEmpty(s) && s!="null" && s!="*");
		}
		/// <summary>
		/// Reads the first two 'x'-separated numbers; extra numbers are ignored and fewer than two
		/// throw. pivot="0.5x1" gives (0.5, 1).
		/// </summary>
		public Vector2Serializer valueSetterVec2dA(Vector2Serializer d,string tg,XmlNode n){
			Vector2Serializer o = new Vector2Serializer(d);
			if(n.Attributes[tg]!=null){
				if(!string.IsNullOrEmpty(n.Attributes[tg].Value)){
					float[] t = getXparse(n.Attributes[tg].Value);
					o.x = t[0];
					o.y = t[1];
				}
			}
			return o;
		}
		/// <summary>
		/// zOffset is added to the parsed z only when the attribute is present; the value copied from d
		/// is left unchanged.
		/// </summary>
		public Vector3Serializer valueSetterVecA(Vector3Serializer d,string tg,XmlNode n,float zOffset){
			// At least three numbers are needed, and pos="1x2x3" with zOffset 0 gives (1, 2, 3).
			Vector3Serializer o = new Vector3Serializer(d);
			if(n.Attributes[tg]!=null){
				if(!string.IsNullOrEmpty(n.Attributes[tg].Value)){
					float[] t = getXparse(n.Attributes[tg].Value);
					o.x = t[0];
					o.y = t[1];
					o.z = t[2] + zOffset;
				}
			}
			return o;
		}
		/// <summary>
		/// z is the image's depth. With a nonzero third number, the three numbers are used as
		/// given. With 0, the scale comes from z: h = 2·z·tan(20°) is the height seen at distance z
		/// for a 40 degree angle, w = h·16/9, and then x = w/1280, y = h/720 and z = 1, so only the
		/// signs of the first two numbers survive, as mirroring. z = 10 gives h ≈ 7.279, w ≈ 12.941
		/// and x = y ≈ 0.01011.
		/// </summary>
		public Vector3Serializer valueSetterVecScaleA(Vector3Serializer d,string tg,XmlNode n,float z){
			Vector3Serializer o = new Vector3Serializer(d);
			if(n.Attributes[tg]!=null){
				if(!string.IsNullOrEmpty(n.Attributes[tg].Value)){
					float[] t = getXparse(n.Attributes[tg].Value);
					if(t[2]==0){
						var h = 2f * z * Mathf.Tan (0.5f * 40 * Mathf.Deg2Rad);
						var w = h * 16.0f / 9.0f;
						o.x = (w / 1280.0f);
						o.y = (h / 720.0f);
						o.z = (1.0f);
						if(t[0]<0){o.x *= -1.0f;}
						if(t[1]<0){o.y *= -1.0f;}
					}else{
						o.x = t[0];
						o.y = t[1];
						o.z = t[2];
					}
				}
			}
			return o;
		}
		/// <summary>
		/// Reads r, g and b and an optional alpha that defaults to 1, and fewer than three numbers
		/// throw. "1x0.5x0" gives (1, 0.5, 0, 1).
		/// </summary>
		public ColorSerializer valueSetterColorA(ColorSerializer d,string tg,XmlNode n){
			ColorSerializer o = new ColorSerializer(d);
			if(n.Attributes[tg]!=null){
				if(!string.IsNullOrEmpty(n.Attributes[tg].Value)){
					var t = getXparse(n.Attributes[tg].Value);
					o.r = t[0];
					o.g = t[1];
					o.b = t[2];
					o.a = ((t.Length > 3) ? t[3] : 1.0f);
				}
			}
			return o;
		}
		///------------------------------------------------------------------------------------------//
		public void getAvgViewImageData(ViewImageData d,XmlNode nd){//テキストから抽出して取得//
			if(nd.Attributes["file"] != null){d.image = nd.Attributes["file"].Value; d.enable = !string.IsNullOrEmpty(d.image);}
			// pos must be read before scale, since the scale step uses the updated z.
			d.transform.position = valueSetterVecA(d.transform.position,"pos",nd,m_zero);
			d.transform.rotation = valueSetterVecA(d.transform.rotation,"rot",nd,0.0f);
			d.transform.scale = valueSetterVecScaleA(d.transform.scale,"scale",nd,d.transform.position.z);
			d.color = valueSetterColorA(d.color,"color",nd);
			d.bill = valueSetter(d.bill,"bill",nd);
			d.addimage[0] = valueSetter(d.addimage[0],"add0",nd);
			d.addimage[1] = valueSetter(d.addimage[1],"add1",nd);
			d.abs = valueSetter(d.abs,"abs",nd);
			// A pivot attribute overrides the pivot SetViewImageData gave a new slot.
			d.pivot = valueSetterVec2dA(d.pivot,"pivot",nd);
			d.flip = valueSetter(d.flip,"flip" ,nd);
			d.tag = valueSetter(d.tag,"name" ,nd);
			d.enable = valueSetter(d.enable,"enable" ,nd);
		}
		/// <summary>
		/// Appends one move, built from defaults plus nd's attributes, to image and returns image.
		/// Moves take nothing from the image or from earlier moves.
		/// </summary>
		public ViewImageData getAvgViewImageMoveData(ViewImageData image,XmlNode nd,float zOffset){//テキストから抽出して取得//
			ViewImageMoveData data = new ViewImageMoveData();
			if(nd.Attributes["int"] != null){//文字列解析//
				string easeName = nd.Attributes["int"].Value;
				// An unknown or wrong-cased name such as "EaseInSine" falls back to easeOutQuad,
				// and with no int attribute moveMode keeps its ViewImageMoveData default.
				try{data.moveMode = (int)(typeString)System.Enum.Parse(typeof(typeString), easeName, false);}catch{data.moveMode = (int)typeString.easeOutQuad;}
			}
			data.transform.position = valueSetterVecA(data.transform.position,"pos",nd,zOffset);
			data.transform.rotation = valueSetterVecA(data.transform.rotation,"rot",nd,0.0f);
			// Here too the scale uses the move's own z, which defaults to the zOffset added to
			// pos.
			data.transform.scale = valueSetterVecScaleA(data.transform.scale,"scale",nd,data.transform.position.z);
			data.color = valueSetterColorA(data.color,"color",nd);
			data.moveTime = valueSetter(data.moveTime,"time" ,nd);
			data.moveDelay = valueSetter(data.moveDelay,"delay" ,nd);
			data.moveLoop = valueSetter(data.moveLoop,"loop" ,nd);
			data.moveNext = valueSetter(data.moveNext,"next" ,nd);
			image.moveData.Add(data);
			return image;
		}
	/// <summary>
	/// Splits on 'x' and parses each part with the invariant culture, so "0.5x-1x2" gives [0.5, -1,
	/// 2]. Null or empty input gives null, and any non-numeric part throws, including the empty one
	/// in "1xx2".
	/// </summary>
	public float[] getXparse(string s){
		if(string.IsNullOrEmpty(s)){
			return null;
		}
		string[] parts = s.Split('x');
		var values = new float[parts.Length];
		for(int i = 0; i < parts.Length ;i++){
			values[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
		}
		return values;
	}
	}
}
