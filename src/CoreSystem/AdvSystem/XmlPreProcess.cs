/*
 * Flattens an adventure scene script into a list of XML lines before parsing. setImportTxt reads a
 * file line by line, inlines files named by IMPORT directives recursively, remembers FILETAG and
 * SUBTITLE values, stamps each Cut opening tag with its source line and those values, and hands
 * other lines to SetPreProcess and then XmlPreProcessUser. SetPreProcess rewrites control
 * directives such as QUIT, LABEL, IF, EXEC, GOTO, GOSUB and RETURN into Cut blocks of type
 * control, and both GetXmlTags overloads split a directive into its parts.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Security;

namespace CoreSystem.AdvSystem
{
    public class XmlPreProcess {

		public bool logOutEnable = false;
		/// <summary>
		/// Characters trimmed from both ends of kept lines: ASCII whitespace, no-break space, the
		/// Unicode space range, zero-width space and the byte order mark.
		/// </summary>
		private static char[] WhiteSpaceDelimiters = new char[] {
			'\t',
			'\n',
			'\v',
			'\f',
			'\r',
			' ',
			'\x00a0',
			'\u2000',
			'\u2001',
			'\u2002',
			'\u2003',
			'\u2004',
			'\u2005',
			'\u2006',
			'\u2007',
			'\u2008',
			'\u2009',
			'\u200a',
			'\u200b',
			'\ufeff'
		};

	    private void logOut(string s){
	    }

	   /// <summary>
	   /// Removes every double quote, then returns all groups of the first match trimmed, whole
	   /// match at index 0 and captures from index 1; `&lt;?IMPORT ch01 ?&gt;` gives the whole tag
	   /// and "ch01", and no match gives an empty array, which callers test by Length.
	   /// </summary>
	   public static string[] GetXmlTags(string str, Regex regex)
		{
			List<string> list = new List<string>();
			str = str.Replace("\"", string.Empty);
			MatchCollection matchCollection = regex.Matches(str);
			if (matchCollection.Count > 0) {
				foreach (Capture capture in matchCollection[0].Groups) {
					list.Add(capture.Value.Trim());
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Returns a fixed array of 10 slots; unused slots stay null, and on no match every slot is
		/// null. Tokens past the tenth are dropped.
		/// </summary>
		public static string[] GetXmlTags(string str)
		{
			string[] tags = new string[10];
			Regex regex = new Regex("<\\?\\s*(.+)\\s*\\?>");
			MatchCollection matchCollection = regex.Matches(str);
			if (matchCollection.Count > 0) {
				// Unlike the other overload quotes are kept; runs of spaces split into empty words
				// that the loop skips, so `<?FOO a  b?>` yields FOO, a, b.
				string[] words = matchCollection[0].Groups[1].Value.Trim().Split(new char[] {
					' '
				});
				int count = 0;
				foreach (string word in words) {
					if (!string.IsNullOrEmpty(word) && count < tags.Length) {
						tags[count] = word.Trim();
						count++;
					}
				}
			}
			return tags;
		}

		/// <summary>
		/// Counts every setImportTxt call on this instance, recursive imports included, and is not
		/// reset in this class; the hundredth and later calls return at once, which bounds
		/// recursion when files import each other.
		/// </summary>
		private int m_importCount;

		public void setImportTxt(string fn, List<string> preline, bool isImported)
		{
			m_importCount++;
			if (m_importCount > 99)
			{
				return;
			}
			int lineNumber = 0;
			string fileTag = string.Empty;
			string subTitle = string.Empty;
			string[] lines = File.ReadAllLines(fn);
			
			
			foreach (string line in lines) {
				lineNumber++;
				if (string.IsNullOrEmpty(line))
				{
					continue;
				}
				// Imported files (isImported true) drop their own XML declaration and Scene wrapper so
				// their lines merge into the parent's single Scene.
				if (isImported && line.IndexOf("<?xml") != -1)
				{
					continue;
				}
				if (isImported && line.IndexOf("<Scene") != -1)
				{
					continue;
				}
				if (isImported && line.IndexOf("</Scene") != -1)
				{
					continue;
				}
				// A line containing a comment opener is kept trimmed and skips every directive
				// check, so a directive on the same line does not run.
				if (line.IndexOf("<!--") != -1)
				{
					preline.Add(line.Trim(WhiteSpaceDelimiters));
					continue;
				}
				string[] xmlTags = XmlPreProcess.GetXmlTags(line, new Regex("<\\?IMPORT\\s+(.+)\\s*\\?>"));
				// The imported file's lines are added right here, in place of the IMPORT line; its
				// path is this file's folder plus the name plus .xml, so `<?IMPORT sub?>` in
				// scenes/a.xml reads scenes/sub.xml.
				if (xmlTags.Length > 0) {
					string importPath = Path.GetDirectoryName(fn);
					importPath = importPath + "/" + xmlTags[1] + ".xml";
					logOut("setImportTxt.path= " + importPath);
					setImportTxt(importPath, preline, true);
					continue;
				}
				xmlTags = XmlPreProcess.GetXmlTags(line, new Regex("<\\?FILETAG\\s+(.+)\\s*\\?>"));
				// FILETAG and SUBTITLE lines add nothing; they only set values stamped onto later
				// Cut tags of this file, and an imported file starts with both empty.
				if (xmlTags.Length > 0) {
					fileTag = xmlTags[1];
					continue;
				}
				xmlTags = XmlPreProcess.GetXmlTags(line, new Regex("<\\?SUBTITLE\\s+(.+)\\s*\\?>"));
				if (xmlTags.Length > 0) {
					subTitle = xmlTags[1];
					continue;
				}
				// Built-in directives are tried before the user hook, so a user directive matching
				// a built-in pattern is never reached.
				if (SetPreProcess(line, preline)) {
					continue;
				}
				if (XmlPreProcessUser.SetPreProcess(XmlPreProcess.GetXmlTags(line), preline)) {
					continue;
				}
				// lineNumber is the 1-based line in the file being read, counting skipped lines, so
				// cutLine points back at the source line.
				xmlTags = XmlPreProcess.GetXmlTags(line, new Regex("<Cut\\s+type="));
				if (xmlTags.Length > 0) {
					string cutTag = string.Format("<Cut cutLine=\"{0}\" filetag=\"{1}\" subtitle=\"{2}\"", new object[] {
						lineNumber,
						fileTag,
						subTitle
					});
					preline.Add(line.Replace("<Cut", cutTag));
					logOut("setImportTxt.lineCount= " + cutTag);
					continue;
				}
				preline.Add(line.Trim(WhiteSpaceDelimiters));
			}
		}

		/// <summary>
		/// Returns true after appending one control Cut block when str matches a directive, false
		/// with preline unchanged otherwise; xmlTags[1] onward hold the directive's arguments.
		/// </summary>
		public bool SetPreProcess(string str, List<string> preline)
		{
			
			string[] xmlTags = XmlPreProcess.GetXmlTags(str, new Regex("<\\?QUIT\\s+(.+)\\s*\\?>"));
			if (xmlTags.Length > 0) {
				logOut("setImportTxt.QUIT= " + xmlTags[0]);
				preline.Add("<Cut type=\"control\">");
				preline.Add("<JumpLabel name=\"QUIT\"/>");
				preline.Add(string.Format("<JumpOption name=\"{0}\"/>", xmlTags[1]));
				preline.Add("</Cut>");
				return true;
			}
			xmlTags = XmlPreProcess.GetXmlTags(str, new Regex("<\\?\\s*QUIT\\s*\\?>"));
			if (xmlTags.Length > 0) {
				logOut("setImportTxt.QUIT= " + xmlTags[0]);
				preline.Add("<Cut type=\"control\">");
				preline.Add("<JumpLabel name=\"QUIT\"/>");
				preline.Add("</Cut>");
				return true;
			}
			xmlTags = XmlPreProcess.GetXmlTags(str, new Regex("<\\?LABEL\\s+(.+)\\s*\\?>"));
			if (xmlTags.Length > 0) {
				logOut("setImportTxt.LABEL= " + xmlTags[0]);
				preline.Add("<Cut type=\"control\">");
				preline.Add(string.Format("<LabelName name=\"{0}\"/>", xmlTags[1]));
				preline.Add("</Cut>");
				return true;
			}
			// The four-argument IF is tried first because the three-argument pattern's greedy
			// groups also match four words; the same order holds for the two-argument EXEC, GOTO
			// and GOSUB forms, and surplus words fall into the first argument.
			xmlTags = XmlPreProcess.GetXmlTags(str, new Regex("<\\?IF\\s+(.+)\\s+(.+)\\s+(.+)\\s+(.+)\\s*\\?>"));
			if (xmlTags.Length > 0) {
				logOut("setImportTxt.IF= " + xmlTags[0]);
				preline.Add("<Cut type=\"control\">");
				// The arg value is XML-escaped so it can sit inside an attribute value.
				preline.Add(string.Format("<PreEvent func=\"{0}\" arg=\"{1}\" label=\"{2}\" test=\"{3}\"/>", new object[] {
					xmlTags[1],
					SecurityElement.Escape(xmlTags[2]),
					xmlTags[3],
					xmlTags[4]
				}));
				preline.Add("</Cut>");
				return true;
			}
			xmlTags = XmlPreProcess.GetXmlTags(str, new Regex("<\\?IF\\s+(.+)\\s+(.+)\\s+(.+)\\s*\\?>"));
			if (xmlTags.Length > 0) {
				logOut("setImportTxt.IF= " + xmlTags[0]);
				preline.Add("<Cut type=\"control\">");
				preline.Add(string.Format("<PreEvent func=\"{0}\" arg=\"{1}\" label=\"{2}\"/>", xmlTags[1], SecurityElement.Escape(xmlTags[2]), xmlTags[3]));
				preline.Add("</Cut>");
				return true;
			}
			xmlTags = XmlPreProcess.GetXmlTags(str, new Regex("<\\?EXEC\\s+(.+)\\s+(.+)\\s*\\?>"));
			if (xmlTags.Length > 0) {
				logOut("setImportTxt.EXEC= " + xmlTags[0]);
				preline.Add("<Cut type=\"control\">");
				preline.Add(string.Format("<PreEvent func=\"{0}\" arg=\"{1}\"/>", xmlTags[1], SecurityElement.Escape(xmlTags[2])));
				preline.Add("</Cut>");
				return true;
			}
			xmlTags = XmlPreProcess.GetXmlTags(str, new Regex("<\\?EXEC\\s+(.+)\\s*\\?>"));
			if (xmlTags.Length > 0) {
				logOut("setImportTxt.EXEC= " + xmlTags[0]);
				preline.Add("<Cut type=\"control\">");
				preline.Add(string.Format("<PreEvent func=\"{0}\" arg=\"\"/>", xmlTags[1]));
				preline.Add("</Cut>");
				return true;
			}
			xmlTags = XmlPreProcess.GetXmlTags(str, new Regex("<\\?SUBTITLE\\s+(.+)\\s*\\?>"));
			if (xmlTags.Length > 0) {
				logOut("setImportTxt.SUBTITLE= " + xmlTags[0]);
				preline.Add("<Cut type=\"control\">");
				preline.Add(string.Format("<SubSaveTitle name=\"{0}\"/>", xmlTags[1]));
				preline.Add("</Cut>");
				return true;
			}
			xmlTags = XmlPreProcess.GetXmlTags(str, new Regex("<\\?GOTO\\s+(.+)\\s+(.+)\\s*\\?>"));
			if (xmlTags.Length > 0) {
				logOut("setImportTxt.GOTO= " + xmlTags[0]);
				preline.Add("<Cut type=\"control\">");
				preline.Add(string.Format("<JumpLabel name=\"{0}\"/>", xmlTags[1]));
				preline.Add(string.Format("<JumpFile name=\"{0}\"/>", xmlTags[2]));
				preline.Add("</Cut>");
				return true;
			}
			xmlTags = XmlPreProcess.GetXmlTags(str, new Regex("<\\?GOTO\\s+(.+)\\s*\\?>"));
			if (xmlTags.Length > 0) {
				logOut("setImportTxt.GOTO= " + xmlTags[0]);
				preline.Add("<Cut type=\"control\">");
				preline.Add(string.Format("<JumpLabel name=\"{0}\"/>", xmlTags[1]));
				preline.Add("</Cut>");
				return true;
			}
			xmlTags = XmlPreProcess.GetXmlTags(str, new Regex("<\\?GOSUB\\s+(.+)\\s+(.+)\\s*\\?>"));
			if (xmlTags.Length > 0) {
				logOut("setImportTxt.GOSUB= " + xmlTags[0]);
				preline.Add("<Cut type=\"control\">");
				// GOSUB differs from GOTO only by this ControlCall type 1 line; RETURN emits type
				// 2 with no jump.
				preline.Add("<ControlCall type=\"1\"/>");
				preline.Add(string.Format("<JumpLabel name=\"{0}\"/>", xmlTags[1]));
				preline.Add(string.Format("<JumpFile name=\"{0}\"/>", xmlTags[2]));
				preline.Add("</Cut>");
				return true;
			}
			xmlTags = XmlPreProcess.GetXmlTags(str, new Regex("<\\?GOSUB\\s+(.+)\\s*\\?>"));
			if (xmlTags.Length > 0) {
				logOut("setImportTxt.GOSUB= " + xmlTags[0]);
				preline.Add("<Cut type=\"control\">");
				preline.Add("<ControlCall type=\"1\"/>");
				preline.Add(string.Format("<JumpLabel name=\"{0}\"/>", xmlTags[1]));
				preline.Add("</Cut>");
				return true;
			}
			xmlTags = XmlPreProcess.GetXmlTags(str, new Regex("<\\?\\s*RETURN\\s*\\?>"));
			if (xmlTags.Length > 0) {
				logOut("setImportTxt.RETURN= " + xmlTags[0]);
				preline.Add("<Cut type=\"control\">");
				preline.Add("<ControlCall type=\"2\"/>");
				preline.Add("</Cut>");
				return true;
			}
			return false;
		}

    }
}
