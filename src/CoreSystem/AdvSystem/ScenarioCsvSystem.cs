/*
 * Converts short scenario command rows into the engine's XML-like tag lines and, at the end of
 * each text cut, adjusts character tinting, the message window and its face image. SetPreProcess
 * reads the command name in tag[0], appends one or more tag strings to the caller's preline list
 * and reports whether it recognised the command. OnCutEnd works on the shared stage object. It
 * detaches duplicated tags from slots 10 and above and splits the speaker out of the window name.
 * It then runs the shade, window and face steps unless the comma-separated op string disables
 * them. The static backupName carries the previous speaker from one OnCutEnd call to the next.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using CoreSystem.AdvSystem;

namespace CoreSystem.AdvSystem
{
public class XmlPreProcessUser
{
	public XmlPreProcessUser ()
	{
	}

	/// <summary>
	/// Slot letters map L to 0, R to 1 and C to 2; any other value must parse as an integer or
	/// int.Parse throws. Slots below 9 get a SpriteClear first, and slots 10 and above are written
	/// with enable="false". Returns false, leaving preline untouched, when tag[0] matches no
	/// command; the array must be long enough for every index a command reads, e.g. Char reads up
	/// to tag[7].
	/// </summary>
	public static bool SetPreProcess (string[] tag, List<string> preline)
	{
		if (tag [0] == "BG") {
			// BG prefixes advbgs/ to the file name and takes the x scale from tag[2]; BGA takes a
			// full path as given, and CG writes to BgSprite_5 instead of BgSprite_0.
			preline.Add (string.Format ("<BgSprite_0 file=\"advbgs/{0}\" pos=\"0x0x1000\" rot=\"0x0x0\" scale=\"{1}x1x0\" color=\"1x1x1x1\"/>", tag [1], tag [2]));
			return true;
		} else if (tag [0] == "BGA") {
			preline.Add (string.Format ("<BgSprite_0 file=\"{0}\" pos=\"0x0x1000\" rot=\"0x0x0\" scale=\"{1}x1x0\" color=\"1x1x1x1\"/>", tag [1], tag [2]));
			return true;
		} else if (tag [0] == "CG") {
			preline.Add (string.Format ("<BgSprite_5 file=\"{0}\" pos=\"0x0x1000\" rot=\"0x0x0\" scale=\"{1}x1x0\" color=\"1x1x1x1\"/>", tag [1], tag [2]));
			return true;
		} else if (tag [0] == "Char") {
			int i=0;
			switch (tag [2]) {
			case "L": i = 0; break;
			case "R": i = 1; break;
			case "C": i = 2; break;
			default: i = int.Parse(tag[2]); break;
			}
			// A numeric slot of 9 or more skips the clear, e.g. tag[2]="12" gives i=12, no
			// SpriteClear, and a disabled Sprite_12.
			if(i<9){
				preline.Add (string.Format ("<SpriteClear_{0}/>", i));
			}
			string bodyFile=string.Empty;
			// When the character name is a database key, its first database entry becomes part of
			// the path: with database[k][0]="3" and tag[3]="01" the body is advchars/cn3_01.
			// Unknown names use tag[3] as a bare file under advchars/, and the literal null leaves
			// the body empty.
			if (tag[3]!="null"){
				if (XmlDataBase.database.ContainsKey(tag[1])){
					bodyFile=string.Format ("advchars/cn{0}_{1}",XmlDataBase.database[tag[1]][0],tag[3]);
				}else{
					bodyFile="advchars/"+tag[3];
				}
			}
			string faceFile=string.Empty;
			// The face follows the same rule with fn instead of cn, and both noface and null leave
			// add0 empty.
			if (tag[4]!="noface" && tag[4]!="null"){
				if (XmlDataBase.database.ContainsKey(tag[1])){
					faceFile=string.Format ("advchars/fn{0}_{1}",XmlDataBase.database[tag[1]][0],tag[4]);
				}else{
					faceFile="advchars/"+tag[4];
				}
			}
			string charName = (tag[1] == "null") ? string.Empty : tag[1];
			string s = string.Format ("<Sprite_{0} ", i);
			s += string.Format ("name=\"{0}\" file=\"{1}\" add0=\"{2}\" ", charName, bodyFile, faceFile);
			// Position and abs are written only for the L, R and C letters; a numeric slot gets
			// neither.
			switch (tag [2]) {
			case "L": s += string.Format ("pos=\"-400x-1174x0\" "); break;
			case "R": s += string.Format ("pos=\"400x-1174x0\" "); break;
			case "C": s += string.Format ("pos=\"0x-1174x0\" "); break;
			}
			// Empty scale or alpha defaults to 1, and the default is written back into the
			// caller's array.
			if (string.IsNullOrEmpty (tag [5])) tag [5] = "1";
			if (string.IsNullOrEmpty (tag [6])) tag [6] = "1";
			s += string.Format ("rot=\"0x0x0\" scale=\"{0}x1x1\" color=\"1x1x1x{1}\" ", tag [5], tag [6]);
			switch (tag [2]) {
			case "L": s += "abs=\"3\" "; break;
			case "R": s += "abs=\"2\" "; break;
			case "C": s += "abs=\"1\" "; break;
			}
			s += (i<10)?"/>":"enable=\"false\" />";
			preline.Add (s);
			// A non-empty tag[7] is used as a fade-in duration: a SpriteM_ line with an eased move
			// is added, carrying a position 150 units further out (-550 for L, 550 for R, 150 for
			// C) at alpha 0. It is followed by a PreWait of the same time, and the Trans step is
			// skipped.
			if (!string.IsNullOrEmpty (tag [7])) {
				string sm = string.Empty;
				switch (tag [2]) {
				case "L": sm = "pos=\"-550x-1174x0\" color=\"1x1x1x0\" "; break;
				case "R": sm = "pos=\"550x-1174x0\" color=\"1x1x1x0\" "; break;
				case "C": sm = "pos=\"150x-1174x0\" color=\"1x1x1x0\" "; break;
				}
				s += string.Format ("<SpriteM_{0} int=\"easeOutQuart\" {1} rot=\"0x0x0\" scale=\"{2}x1x1\" time=\"{3}\" delay=\"0\" loop=\"0\"/>", i, sm, tag [5], tag [7]);
				preline.Add (s);
				preline.Add (string.Format ("<PreWait time=\"{0}\"/>", tag [7]));
				return true;
			} else {
				// Without a fade time, slots below 10 get a 0.3 second transition instead.
				if (i < 10) preline.Add ("<Trans time=\"0.3\"/>");
			}
			return true;
		} else if(tag [0] == "Face"){
			// Face only replaces the face layer (add0) of a slot; the name is written unchanged,
			// so a literal null is not mapped to empty here.
			string faceFile="advchars/"+tag[3];
			if (XmlDataBase.database.ContainsKey(tag[1])){
				faceFile=string.Format ("advchars/fn{0}_{1}",XmlDataBase.database[tag[1]][0],tag[3]);
			}
			int i=0;
			switch (tag [2]) {
			case "L": i = 0; break;
			case "R": i = 1; break;
			case "C": i = 2; break;
			default: i = int.Parse(tag[2]); break;
			}
			string s = string.Format ("<Sprite_{0} ", i);
			s += string.Format ("name=\"{0}\" add0=\"{1}\" ", tag [1], faceFile);
			s += (i<10)?"/>":"enable=\"false\" />";
			preline.Add (s);
			return true;
		}else if (tag [0] == "CharClear") {
			int i=0;
			switch (tag [1]) {
			case "L": i = 0; break;
			case "R": i = 1; break;
			case "C": i = 2; break;
			default: i = int.Parse(tag[1]); break;
			}
			// Clearing empties name, body and face and disables the slot.
			string s = string.Format ("<Sprite_{0} ", i);
			s += "name=\"\" file=\"\" add0=\"\" enable=\"false\" />";
			preline.Add (s);
			return true;
		}else if(tag [0] == "Shade"){
			int i=0;
			switch (tag [1]) {
			case "L": i = 0; break;
			case "R": i = 1; break;
			case "C": i = 2; break;
			default: i = int.Parse(tag[1]); break;
			}
			string s = string.Format ("<Sprite_{0} ", i);
			// Shade dims the slot to 70 percent brightness, the same value OnCutEnd uses for
			// characters who are not speaking.
			s += "color=\"0.7x0.7x0.7x1\" />";
			preline.Add (s);
			return true;
		}else if(tag [0] == "Shake"){
			int i=0;
			switch (tag [1]) {
			case "L": i = 0; break;
			case "R": i = 1; break;
			case "C": i = 2; break;
			default: i = int.Parse(tag[1]); break;
			}
			// tag[2] goes straight into pos as the shake amount and tag[3] is the duration.
			string s = string.Format ("<SpriteM_{0} int=\"shake\" pos=\"{1}\" rot=\"0x0x0\" scale=\"1x1x1\" time=\"{2}\" delay=\"0\" loop=\"0\"/>", i, tag [2], tag [3]);
			preline.Add (s);
			return true;
		}else if(tag [0] == "Move"){
			int i=0;
			switch (tag [2]) {
			case "L": i = 0; break;
			case "R": i = 1; break;
			case "C": i = 2; break;
			default: i = int.Parse(tag[2]); break;
			}
			string sm=string.Empty;
			string sn=string.Empty;
			// For in, the sprite is first set to its on-stage position at alpha 1 and the SpriteM_
			// carries the off-stage offset at alpha 0; out swaps the two. E.g. Move,in,R,1,0.5
			// gives Sprite_1 at 400 with alpha 1 and SpriteM_1 at 550 with alpha 0 over 0.5. Any
			// other direction leaves both attribute sets empty.
			if(tag[1]=="in"){
				switch (tag [2]) {
				case "L": sm = "pos=\"-550x-1174x0\" color=\"1x1x1x0\" "; sn="pos=\"-400x-1174x0\" color=\"1x1x1x1\" "; break;
				case "R": sm = "pos=\"550x-1174x0\" color=\"1x1x1x0\" "; sn="pos=\"400x-1174x0\" color=\"1x1x1x1\" "; break;
				case "C": sm = "pos=\"150x-1174x0\" color=\"1x1x1x0\" "; sn="pos=\"0x-1174x0\" color=\"1x1x1x1\" "; break;
				}
			}else if(tag[1]=="out"){
				switch (tag [2]) {
				case "L": sm = "pos=\"-400x-1174x0\" color=\"1x1x1x1\" "; sn="pos=\"-550x-1174x0\" color=\"1x1x1x0\" "; break;
				case "R": sm = "pos=\"400x-1174x0\" color =\"1x1x1x1\" "; sn="pos=\"550x-1174x0\" color=\"1x1x1x0\" "; break;
				case "C": sm = "pos=\"0x-1174x0\" color =\"1x1x1x1\" "; sn="pos=\"150x-1174x0\" color=\"1x1x1x0\" "; break;
				}
			}
			// Both tags are joined into a single preline entry.
			string s = string.Format ("<Sprite_{0} {1}/>", i, sn);
			s += string.Format ("<SpriteM_{0} int=\"easeOutQuart\" {1} rot=\"0x0x0\" scale=\"{2}x1x1\" time=\"{3}\" delay=\"0\" loop=\"0\"/>", i, sm, tag [3], tag [4]);
				preline.Add (s);
			return true;
		}else if(tag [0] == "CharFree"){
			int i=0;
			switch (tag [2]) {
			case "L": i = 0; break;
			case "R": i = 1; break;
			case "C": i = 2; break;
			default: i = int.Parse(tag[2]); break;
			}
			if(i<9){
				preline.Add (string.Format ("<SpriteClear_{0}/>", i));
			}
			string bodyFile=string.Empty;
			if (tag[3]!="null"){
				if (XmlDataBase.database.ContainsKey(tag[1])){
					bodyFile=string.Format ("advchars/cn{0}_{1}",XmlDataBase.database[tag[1]][0],tag[3]);
				}else{
					bodyFile="advchars/"+tag[3];
				}
			}
			string faceFile=string.Empty;
			if (tag[4]!="noface" && tag[4]!="null"){
				if (XmlDataBase.database.ContainsKey(tag[1])){
					faceFile=string.Format ("advchars/fn{0}_{1}",XmlDataBase.database[tag[1]][0],tag[4]);
				}else{
					faceFile="advchars/"+tag[4];
				}
			}
			string charName = (tag[1] == "null") ? string.Empty : tag[1];
			string s = string.Format ("<Sprite_{0} ", i);
			s += string.Format ("name=\"{0}\" file=\"{1}\" add0=\"{2}\" ", charName, bodyFile,faceFile);
			s += string.Format ("pos=\"{0}\" rot=\"0x0x0\" scale=\"{1}x1x1\" color=\"1x1x1x{2}\" ", tag[5],tag[6],tag[7]);
			switch (tag [2]) {
			case "L": s += "abs=\"3\" "; break;
			case "R": s += "abs=\"2\" "; break;
			case "C": s += "abs=\"1\" "; break;
			}
			s += (i<10)?"/>":"enable=\"false\" />";
			preline.Add (s);
			if(i<10)preline.Add ("<Trans time=\"0.3\"/>");
			return true;
		}else if(tag [0] == "MoveFree"){
			int i=0;
			switch (tag [1]) {
			case "L": i = 0; break;
			case "R": i = 1; break;
			case "C": i = 2; break;
			default: i = int.Parse(tag[1]); break;
			}
			// MoveFree lets the row choose the easing name in tag[2] along with position, scale,
			// alpha and time.
			string s = string.Format ("<SpriteM_{0} int=\"{1}\" pos=\"{2}\" rot=\"0x0x0\" scale=\"{3}x1x1\" color=\"1x1x1x{4}\" time=\"{5}\" delay=\"0\" loop=\"0\"/>", i, tag[2],tag[3],tag[4],tag[5],tag[6]);
			preline.Add (s);
			return true;
		}else if(tag [0] == "Char_0") {
			string s = string.Empty;
			if (tag [3] != "noface") {
				s = "advchars/" + tag [3];
			}
			preline.Add (string.Format ("<Sprite_0 name=\"{0}\" file=\"advchars/{1}\" add0=\"{2}\" pos=\"-400x-1174x0\" rot=\"0x0x0\" scale=\"{3}x1x1\" color=\"1x1x1x{4}\" abs=\"3\"/>", tag [1], tag [2], s, tag[4], tag[5]));
			return true;
		}else if(tag [0] == "Char_1") {
			string s = string.Empty;
			if (tag [3] != "noface") {
				s = "advchars/" + tag [3];
			}
			preline.Add (string.Format ("<Sprite_1 name=\"{0}\" file=\"advchars/{1}\" add0=\"{2}\" pos=\"400x-1174x0\" rot=\"0x0x0\" scale=\"{3}x1x1\" color=\"1x1x1x{4}\" abs=\"1\"/>", tag [1], tag [2], s, tag[4], tag[5]));
			return true;
		}else if (tag [0] == "Shade_0") {
			string s = "color=\"0.7x0.7x0.7x1\"";
			preline.Add (string.Format ("<Sprite_0 {0}/>", s));
			return true;
		}else if (tag [0] == "Shade_1") {
			string s = "color=\"0.7x0.7x0.7x1\"";
			preline.Add (string.Format ("<Sprite_1 {0}/>", s));
			return true;
		}else if(tag [0] == "Shake_0"){
			preline.Add (string.Format ("<SpriteM_0 int=\"shake\" pos=\"{0}\" rot=\"0x0x0\" scale=\"1x1x1\" color=\"1x1x1x1\" time=\"{1}\" delay=\"0\" loop=\"0\"/>", tag [1], tag [2]));
			return true;
		}else if(tag [0] == "Shake_1"){
			preline.Add (string.Format ("<SpriteM_1 int=\"shake\" pos=\"{0}\" rot=\"0x0x0\" scale=\"1x1x1\" color=\"1x1x1x1\" time=\"{1}\" delay=\"0\" loop=\"0\"/>", tag [1], tag [2]));
			return true;
		}else if(tag [0] == "Move_0_OutLeft"){
			preline.Add ("<Sprite_0 pos=\"-550x-1174x0\" color=\"1x1x1x0\"/>");
			preline.Add (string.Format("<SpriteM_0 int=\"easeOutQuint\" pos=\"-400x-1174x0\" rot=\"0x0x0\" scale=\"{0}x1x1\" color=\"1x1x1x1\" time=\"{1}\" delay=\"0\" loop=\"0\"/>",tag[1],tag[2]));
			return true;
		}else if(tag [0] == "Move_0_InLeft"){
			preline.Add (string.Format("<SpriteM_0 int=\"easeOutQuart\" pos=\"-500x-1174x0\" rot=\"0x0x0\" scale=\"{0}x1x1\" color=\"1x1x1x0\" time=\"{1}\" delay=\"0\" loop=\"0\"/>",tag[1],tag[2]));
			return true;
		}else if(tag [0] == "Move_0_InRight"){
			preline.Add (string.Format("<SpriteM_0 int=\"easeOutQuart\" pos=\"-300x-1174x0\" rot=\"0x0x0\" scale=\"{0}x1x1\" color=\"1x1x1x0\" time=\"{1}\" delay=\"0\" loop=\"0\"/>",tag[1],tag[2]));
			return true;
		}else if(tag [0] == "Move_0_OutRight"){
			preline.Add ("<Sprite_0 pos=\"-250x-1174x0\" color=\"1x1x1x0\"/>");
			preline.Add (string.Format("<SpriteM_0 int=\"easeOutQuint\" pos=\"-400x-1174x0\" rot=\"0x0x0\" scale=\"{0}x1x1\" color=\"1x1x1x1\" time=\"{1}\" delay=\"0\" loop=\"0\"/>",tag[1],tag[2]));
			return true;
		}else if(tag [0] == "Move_1_InLeft"){
			preline.Add (string.Format("<SpriteM_1 int=\"easeOutQuart\" pos=\"300x-1174x0\" rot=\"0x0x0\" scale=\"{0}x1x1\" color=\"1x1x1x0\" time=\"{1}\" delay=\"0\" loop=\"0\"/>",tag[1],tag[2]));
			return true;
		}else if(tag [0] == "Move_1_InRight"){
			preline.Add (string.Format("<SpriteM_1 int=\"easeOutQuart\" pos=\"500x-1174x0\" rot=\"0x0x0\" scale=\"{0}x1x1\" color=\"1x1x1x0\" time=\"{1}\" delay=\"0\" loop=\"0\"/>",tag[1],tag[2]));
			return true;
		}else if(tag [0] == "Move_1_OutLeft"){
			preline.Add ("<Sprite_1 pos=\"250x-1174x0\" color=\"1x1x1x0\"/>");
			preline.Add (string.Format("<SpriteM_1 int=\"easeOutQuint\" pos=\"400x-1174x0\" rot=\"0x0x0\" scale=\"{0}x1x1\" color=\"1x1x1x1\" time=\"{1}\" delay=\"0\" loop=\"0\"/>",tag[1],tag[2]));
			return true;
		}else if(tag [0] == "Move_1_OutRight"){
			preline.Add ("<Sprite_1 pos=\"550x-1174x0\" color=\"1x1x1x0\"/>");
			preline.Add (string.Format("<SpriteM_1 int=\"easeOutQuint\" pos=\"400x-1174x0\" rot=\"0x0x0\" scale=\"{0}x1x1\" color=\"1x1x1x1\" time=\"{1}\" delay=\"0\" loop=\"0\"/>",tag[1],tag[2]));
			return true;
		}else if(tag [0] == "Char_Free") {
			// Placeholder order differs from argument order: tag[5] fills color and tag[6] fills
			// scale, and the slot number comes straight from tag[1].
			preline.Add (string.Format ("<Sprite_{0} name=\"null\" file=\"advchars/{1}\" add0=\"advchars/{2}\" pos=\"{3}\" rot=\"0x0x0\" scale=\"{5}x1x1\" color=\"{4}\"/>", tag [1], tag [2], tag [3], tag[4], tag[5], tag[6]));
			return true;
		}else if(tag [0] == "Char_0_Free") {
			// The same tag string is also written to the Unity log.
			Debug.Log(string.Format ("<Sprite_0 name=\"{0}\" file=\"advchars/{1}\" add0=\"advchars/{2}\" pos=\"{3}\" rot=\"0x0x0\" scale=\"{5}x1x1\" color=\"{4}\" abs=\"3\"/>", tag [1], tag [2], tag [3], tag[4], tag[5], tag[6]));
			preline.Add (string.Format ("<Sprite_0 name=\"{0}\" file=\"advchars/{1}\" add0=\"advchars/{2}\" pos=\"{3}\" rot=\"0x0x0\" scale=\"{5}x1x1\" color=\"{4}\" abs=\"3\"/>", tag [1], tag [2], tag [3], tag[4], tag[5], tag[6]));
			return true;
		}else if(tag [0] == "Char_1_Free") {
			preline.Add (string.Format ("<Sprite_1 name=\"{0}\" file=\"advchars/{1}\" add0=\"advchars/{2}\" pos=\"{3}\" rot=\"0x0x0\" scale=\"{5}x1x1\" color=\"{4}\" abs=\"1\"/>", tag [1], tag [2], tag [3], tag[4], tag[5], tag[6]));
			return true;
		}else if(tag [0] == "Move_0_Free"){
			preline.Add (string.Format("<SpriteM_0 int=\"{0}\" pos=\"{1}\" rot=\"0x0x0\" scale=\"{2}x1x1\" color=\"1x1x1x{3}\" time=\"{4}\" delay=\"0\" loop=\"0\"/>",tag[1],tag[2],tag[3],tag[4],tag[5]));
			return true;
		}else if(tag [0] == "Move_1_Free"){
			preline.Add (string.Format("<SpriteM_1 int=\"{0}\" pos=\"{1}\" rot=\"0x0x0\" scale=\"{2}x1x1\" color=\"1x1x1x{3}\" time=\"{4}\" delay=\"0\" loop=\"0\"/>",tag[1],tag[2],tag[3],tag[4],tag[5]));
			return true;
		}
		return false;
	}
}

/// <summary>
/// Holds the end-of-cut handler that applies speaker highlighting, window choice and face images to
/// the stage.
/// </summary>
public class XmlTagEvent
{
	/// <summary>
	/// Speaker seen by the previous OnCutEnd call; a transition is started only when the current
	/// speaker differs from it.
	/// </summary>
	private static string backupName = string.Empty;

	public XmlTagEvent ()
	{
	}

	/// <summary>
	/// Matches name against each comma-separated entry exactly, so "!face" does not match "face"
	/// and surrounding spaces are not trimmed.
	/// </summary>
	private static bool CheckOption(string name,string op){
		string[] s = op.Split (',');
		for (int i = 0; i < s.Length; i++) {
			if (s [i] == name) {
				return true;
			}
		}
		return false;
	}

	public static void OnInitText (string op, ViewControlDataLoad stage)
	{
	}

	/// <summary>
	/// The steps run in a fixed order because the speaker parsed near the start feeds the shade,
	/// window and face steps that follow.
	/// </summary>
	public static void OnCutEnd (string op, ViewControlDataLoad stage)
	{
		// For each slot below 10, the first slot at 10 or above carrying the same tag has its tag
		// cleared.
		for(int i=0;i<stage.mainimage.Count;i++){
			ViewImageData p = stage.mainimage [i];
			if (p != null && p.id < 10) {
				for (int j = 0; j < stage.mainimage.Count; j++) {
					ViewImageData p2 = stage.mainimage [j];
					if (!(p2 == null) && p2.id >= 10 && p.tag == p2.tag) {
						p2.tag = string.Empty;
						break;
					}
				}
			}
		}
		string speaker = string.Empty;
		// A window name of the form A:B displays A and treats B as the speaker; without a colon
		// the whole name is both. E.g. "A:B" sets window.name to A and speaker to B.
		if (!string.IsNullOrEmpty (stage.window.name)) {
			string[] nameParts = stage.window.name.Split (':');
			speaker = (nameParts.Length > 1) ? nameParts [1] : nameParts [0];
			stage.window.name = nameParts [0];
		}
		// disabled stops here, after the tag cleanup and name split have already been applied.
		if (CheckOption ("disabled", op))return;
		// Runs only while the window is shown, and !shade in op skips it.
		if (!CheckOption ("!shade", op) && stage.window_enable) {
			ColorSerializer shade = new ColorSerializer(0.7f,0.7f,0.7f,1);
			bool touched = false;
			// With no speaker, every tagged slot below 10 is set to white. Note that speaker is never
			// empty inside the else branch, so the white case there does not run.
			if (string.IsNullOrEmpty (speaker)) {
				for (int i = 0; i < stage.mainimage.Count; i++) {
					ViewImageData p = stage.mainimage [i];
					if (p.tag != string.Empty && p.id<10) {
						p.color = ColorSerializer.white;
						touched = true;
					}
				}
			} else {
				for (int i = 0; i < stage.mainimage.Count; i++) {
					ViewImageData p = stage.mainimage [i];
					if (p.tag != string.Empty && p.tag == speaker && p.id<10) {
						if (!p.color.Consistent (ColorSerializer.white)) {
							p.color = ColorSerializer.white;
							touched = true;
						}
					} else if (p.tag != string.Empty && p.id<10) {
						if (speaker == string.Empty) {
							if(!p.color.Consistent(ColorSerializer.white)){
								p.color = ColorSerializer.white;
								touched = true;
							}
						} else {
							if (!p.color.Consistent (shade)) {
								p.color = new ColorSerializer (shade);
							}
							// touched is set even when the colour already matched, so a speaker change
							// can still start the transition.
							touched = true;
						}
					}
				}
			}
			// The 0.3 second transition starts only when none is already running, the speaker
			// changed since the last call and at least one slot qualified.
			if (!stage.effect.transfx_enabled && backupName != speaker && touched) {
				stage.effect.transfx_enabled = true;
				stage.effect.transfx_time = 0.3f;
			}
			// Updated whether or not a transition started.
			backupName = speaker;
		}
		// An image already set on the window is kept; otherwise a speaker selects windowM and
		// narration selects window.
		if (!CheckOption ("!window", op) && stage.window_enable && stage.window.windowimage==string.Empty) {
			if (!string.IsNullOrEmpty (speaker)) {
				stage.window.windowimage = "windowM";
			} else {
				stage.window.windowimage = "window";
			}
		}
		if (!CheckOption ("!face", op) && stage.window_enable) {
			bool isUnflipped = false;
			ViewImageData speakerImage = null;
			// The first tagged slot whose tag equals the speaker supplies the face; a positive x
			// scale means the sprite is not mirrored.
			for(int i=0;i<stage.mainimage.Count;i++){
				ViewImageData vi = stage.mainimage [i];
				if (vi.tag != string.Empty && vi.tag == speaker) {
					speakerImage = stage.mainimage [i];
					isUnflipped = stage.mainimage [i].transform.scale.x > 0.0f; 
					break;
				}
			}
			if (stage.window.faceimage_enable) {
				// With the face enabled, an empty face image falls back to the speaker's body
				// image, while a short name for a known speaker is expanded with the cn prefix
				// unless a selection is active. The first add image follows the same rule with the
				// fn prefix.
				bool isKnown = XmlDataBase.database.ContainsKey (speaker);
				//セレクト用デフォルト
				if (string.IsNullOrEmpty (stage.window.faceimage)) {
					if (speakerImage != null) {
						stage.window.faceimage = speakerImage.image;
					}
				} else if (isKnown && !stage.select_enable) {
					stage.window.faceimage = string.Format ("advChars/cn{0}_{1}",XmlDataBase.database [speaker] [0],stage.window.faceimage);
				}
				//セレクト用デフォルト
				if (string.IsNullOrEmpty (stage.window.addimage [0])) {
					if (speakerImage != null) {
						stage.window.addimage [0] = speakerImage.addimage [0];
					}
				} else if (isKnown && !stage.select_enable) {
					stage.window.addimage [0] = string.Format ("advChars/fn{0}_{1}",XmlDataBase.database [speaker] [0],stage.window.addimage [0]);
				}
				// fcdatabase maps a file name without extension to x, y, x scale and y scale for
				// the face. With a speaker on stage the x scale sign copies its mirroring, e.g.
				// data[2]=1.2 on a mirrored sprite gives -1.2; without one, the current x scale
				// multiplies it.
				string basename = System.IO.Path.GetFileNameWithoutExtension (stage.window.faceimage);
				if (XmlDataBase.fcdatabase.ContainsKey (basename)) {
					float[] data = XmlDataBase.fcdatabase [basename];
					stage.window.facepos.position.Set(data[0],data[1],0f);
					Vector3Serializer vs = stage.window.facepos.scale;
					if (speakerImage != null) {
						stage.window.facepos.scale.Set (isUnflipped ? data [2] : -data [2], data [3], 1f);
					} else {
						stage.window.facepos.scale.Set (data[2]*vs.x,data[3],1f);
					}
				}
			} else {
				// With the face disabled, the face and both add images are cleared. If the speaker
				// is on stage, they are rebuilt from that slot's images and position data, which
				// also switches faceimage_enable on.
				stage.window.faceimage = string.Empty;
				stage.window.addimage[0] = string.Empty;
				stage.window.addimage[1] = string.Empty;
				if (speakerImage != null) {
					string basename = System.IO.Path.GetFileNameWithoutExtension (speakerImage.image);
					if (XmlDataBase.fcdatabase.ContainsKey (basename)) {
						float[] st = XmlDataBase.fcdatabase [basename];
						stage.window.facepos.position.Set(st[0],st[1],0f);
						stage.window.facepos.scale.Set(isUnflipped ? st [2] : -st [2], st [3], 1f);
					}
					stage.window.faceimage = speakerImage.image;
					stage.window.addimage [0] = speakerImage.addimage [0];
					stage.window.addimage [1] = speakerImage.addimage [1];
					stage.window.faceimage_enable = true;
				}
			}
		}
	}
}
}
