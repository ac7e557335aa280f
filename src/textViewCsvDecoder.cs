/*
 * Reads a CSV TextAsset from Resources and appends pages to a list. setDecode finds the run of
 * rows that belongs to one section id, and setDecodeLine turns each row into a
 * textViewControlData.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class textViewCsvDecoder {
	public string loadPath;

	string[] initPos = {
		"440x0x0x1x1x1",
		"340x0x0x1x1x1",
		"240x0x0x1x1x1",
		"140x0x0x1x1x1",
		"0x0x0x1x1x1",
		"-140x0x0x1x1x1",
		"-240x0x0x1x1x1",
		"-340x0x0x1x1x1",
		"-440x0x0x1x1x1"
	};

	public void setDecode(List<textViewControlData> pages, string fileName, string id) {
		Debug.Log ("setDecode(" + fileName + ")= " + id);
		bool findSection = false;
		// If the resource is missing or is not a TextAsset, csv is null and reading csv.text
		// throws.
		TextAsset csv = Resources.Load(fileName) as TextAsset; 
		char[] splitString = {'\r','\n'};
		// Splitting on '\r' and '\n' separately leaves empty entries between CRLF pairs, and the
		// empty check below skips them.
		string[] lines = csv.text.Split(splitString);  // 改行ごとに区切り、区切ったものを配列に代入
		string sectionId = string.Empty;
		for (var j = 0; j < lines.Length; j++)
		{
			var line = lines[j];
			if (string.IsNullOrEmpty(line))
			{
				continue;
			}
			// A "//" anywhere in the line skips the whole row, not only one that starts with it.
			if (line.IndexOf("//") != -1) {
				continue;
			}
			string[] args = line.Split(',');
			string lineId = args[0].Replace("\"", string.Empty);
			if(!string.IsNullOrEmpty(lineId)) {
				Debug.Log ("idc " + lineId + " = " + id);
				// Trace for id "B" with first columns A, B, (empty), C: A is skipped, B starts the
				// section, the empty-id row is added as part of it, and C ends the scan. Empty-id
				// rows before the section are skipped.
				if(lineId == id) {
					if(!findSection) {
						sectionId = lineId;
						findSection = true;
					}
				} else {
					if(sectionId != lineId) {
						if(findSection) {
							break;
						}
					}
				}
			}
			if(!findSection) {
				continue;
			}
			pages.Add(setDecodeLine (line));
		}
	}

	public textViewControlData setDecodeLine(string line) {
		textViewControlData d = new textViewControlData ();
		// Needs at least ten columns: image, layout for three slots, then sound, name and text. A
		// comma inside a quoted field stays in it; the quotes themselves are dropped.
		string[] arg = Regex.Split(line, ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");
		for (int i = 0; i < arg.Length; i++) {
			arg[i] = arg[i].Replace("\"", string.Empty);
		}
		d.image[0].image = arg[1];

		// An empty layout column keeps the default layout, with posover false.
		if(!string.IsNullOrEmpty(arg[2])) {
			splitPositions(d.image[0], arg[2]);
		}
		d.image[1].image = arg[3];

		if(!string.IsNullOrEmpty(arg[4])) {
			splitPositions(d.image[1], arg[4]);
		}

		d.image[2].image = arg[5];

		if(!string.IsNullOrEmpty(arg[6])) {
			splitPositions(d.image[2], arg[6]);
		}

		d.sound = arg[7];

		d.name = arg[8];
		
		d.text = arg[9];

		return d;
		
	}

	private void splitPositions(textViewControlData.textViewControlDataImage p, string s) {
		// The layout is "x"-separated: pos x, pos y, scale x, scale y, rotation. For example,
		// "100x0x1x1x45" gives pos (100,0), scale (1,1) and rotation 45. Fewer than five fields,
		// or a non-number, throws.
		string[] args = s.Split('x');
		p.pos = new Vector3 (float.Parse (args [0]), float.Parse (args [1]), 0f);
		p.scale = new Vector3 (float.Parse (args [2]), float.Parse (args [3]), 0f);
		p.rot = float.Parse (args [4]);
		p.posover = true;
	}
}
