/*
 * Builds two static lookup tables once, when the type is first used, and exposes them as public
 * fields for the rest of the program to read. The first maps name strings written in katakana or
 * kanji to three-element string arrays whose first element is a two-digit code. The second maps
 * keys made of "cn", such a code, an underscore and a three-digit suffix to four-element float
 * arrays. Nothing here reads or links the two tables; callers do any pairing of a code from the
 * first with keys in the second.
 */
using System.Collections.Generic;

namespace CoreSystem.AdvSystem
{
	/// <summary>
	/// All data sits in static fields, so every instance and every static access see the same two
	/// dictionaries. The class has no instance state and no members besides its constructors and
	/// the two fields. Because the fields are public and not readonly, any code can replace a whole
	/// dictionary or add, remove or overwrite entries, and all later lookups see those changes. The
	/// Dictionary indexer throws KeyNotFoundException for an absent key, so a caller that may pass
	/// a name or key not listed here needs TryGetValue or ContainsKey instead.
	/// </summary>
	public class XmlDataBase
	{
		/// <summary>
		/// The runtime runs this static constructor once, before the first access to a static field
		/// or the first instance creation, so both fields are filled before any caller can read
		/// them. The collection initializers call Add for each pair, and Add throws
		/// ArgumentException when a key is already present. A duplicated key in either list would
		/// therefore make this constructor throw. The runtime reports that as
		/// TypeInitializationException, and the type then stays unusable for the rest of the
		/// process, so every new key must differ from all keys already listed in its table.
		/// </summary>
		static XmlDataBase()
		{
			// Each key is built by calling ToString on single characters and concatenating them,
			// so a key is just those characters in order; three characters give a three-character
			// key. Keys compare with the default ordinal, case-sensitive comparer, so a caller
			// must pass exactly the same characters. Element 0 is a two-digit code in the ranges
			// 00 to 20, 81 to 83 and 91 to 99, and elements 1 and 2 are string.Empty in every
			// entry. Codes are not unique: two different keys both map to "19", so a code cannot
			// be turned back into a single key.
			database = new Dictionary<string, string[]>
			{
				{
					'ハ'.ToString() + 'イ'.ToString() + 'ン',
					new string[]
					{
						"00",
						string.Empty,
						string.Empty
					}
				},
				{
					'レ'.ToString() + 'オ'.ToString() + 'ナ',
					new string[]
					{
						"01",
						string.Empty,
						string.Empty
					}
				},
				{
					'ア'.ToString() + 'ク'.ToString() + 'リ'.ToString() + 'ス',
					new string[]
					{
						"02",
						string.Empty,
						string.Empty
					}
				},
				{
					'シ'.ToString() + 'ー'.ToString() + 'ラ',
					new string[]
					{
						"03",
						string.Empty,
						string.Empty
					}
				},
				{
					'ユ'.ToString() + 'ラ'.ToString() + 'ン',
					new string[]
					{
						"04",
						string.Empty,
						string.Empty
					}
				},
				{
					'リ'.ToString() + 'ー'.ToString() + 'ン'.ToString() + 'ベ'.ToString() + 'ル',
					new string[]
					{
						"05",
						string.Empty,
						string.Empty
					}
				},
				{
					'ク'.ToString() + 'ラ'.ToString() + 'ウ'.ToString() + 'デ'.ToString() + 'ィ'.ToString() + 'ア',
					new string[]
					{
						"06",
						string.Empty,
						string.Empty
					}
				},
				{
					'ミ'.ToString() + 'ヤ'.ToString() + 'ビ',
					new string[]
					{
						"07",
						string.Empty,
						string.Empty
					}
				},
				{
					'ウ'.ToString() + 'ズ'.ToString() + 'メ',
					new string[]
					{
						"08",
						string.Empty,
						string.Empty
					}
				},
				{
					'ア'.ToString() + 'イ'.ToString() + 'ラ',
					new string[]
					{
						"09",
						string.Empty,
						string.Empty
					}
				},
				{
					'エ'.ToString() + 'レ'.ToString() + 'ミ'.ToString() + 'ア',
					new string[]
					{
						"10",
						string.Empty,
						string.Empty
					}
				},
				{
					'ヨ'.ToString() + 'ー'.ToString() + 'キ',
					new string[]
					{
						"11",
						string.Empty,
						string.Empty
					}
				},
				{
					'ラ'.ToString() + 'ー'.ToString() + 'ガ'.ToString() + 'ル',
					new string[]
					{
						"12",
						string.Empty,
						string.Empty
					}
				},
				{
					'イ'.ToString() + 'ザ'.ToString() + 'ベ'.ToString() + 'ラ',
					new string[]
					{
						"13",
						string.Empty,
						string.Empty
					}
				},
				{
					'パ'.ToString() + 'ト'.ToString() + 'ラ',
					new string[]
					{
						"14",
						string.Empty,
						string.Empty
					}
				},
				{
					'カ'.ToString() + 'セ'.ToString() + 'ン',
					new string[]
					{
						"15",
						string.Empty,
						string.Empty
					}
				},
				{
					'ジ'.ToString() + 'ェ'.ToString() + 'ニ',
					new string[]
					{
						"16",
						string.Empty,
						string.Empty
					}
				},
				{
					'ヘ'.ToString() + 'レ'.ToString() + 'ー'.ToString() + 'ネ',
					new string[]
					{
						"17",
						string.Empty,
						string.Empty
					}
				},
				{
					'ジ'.ToString() + 'ラ'.ToString() + 'ン'.ToString() + 'ト',
					new string[]
					{
						"18",
						string.Empty,
						string.Empty
					}
				},
				{
					'オ'.ToString() + 'リ'.ToString() + 'ヴ'.ToString() + 'ィ'.ToString() + 'エ',
					new string[]
					{
						"19",
						string.Empty,
						string.Empty
					}
				},
				{
					'ル'.ToString() + 'サ'.ToString() + 'ル'.ToString() + 'カ',
					new string[]
					{
						"19",
						string.Empty,
						string.Empty
					}
				},
				{
					'ロ'.ToString() + 'リ'.ToString() + 'ユ'.ToString() + 'ラ'.ToString() + 'ン',
					new string[]
					{
						"20",
						string.Empty,
						string.Empty
					}
				},
				{
					'オ'.ToString() + 'ー'.ToString() + 'ク'.ToString() + '兵',
					new string[]
					{
						"81",
						string.Empty,
						string.Empty
					}
				},
				{
					'骸'.ToString() + '骨'.ToString() + '兵',
					new string[]
					{
						"82",
						string.Empty,
						string.Empty
					}
				},
				{
					'寄'.ToString() + '生'.ToString() + '体',
					new string[]
					{
						"83",
						string.Empty,
						string.Empty
					}
				},
				{
					'サ'.ToString() + 'ル'.ToString() + 'ヴ'.ToString() + 'ァ'.ToString() + 'ー'.ToString() + 'ン',
					new string[]
					{
						"91",
						string.Empty,
						string.Empty
					}
				},
				{
					'ア'.ToString() + 'ー'.ToString() + 'ジ'.ToString() + 'ェ'.ToString() + 'ン'.ToString() + 'ト',
					new string[]
					{
						"92",
						string.Empty,
						string.Empty
					}
				},
				{
					'コ'.ToString() + 'ロ'.ToString() + 'ー'.ToString() + 'ニ'.ToString() + 'ア',
					new string[]
					{
						"93",
						string.Empty,
						string.Empty
					}
				},
				{
					'フ'.ToString() + 'ェ'.ToString() + 'リ'.ToString() + 'ス',
					new string[]
					{
						"94",
						string.Empty,
						string.Empty
					}
				},
				{
					'ス'.ToString() + 'ク'.ToString() + 'ー'.ToString() + 'ド',
					new string[]
					{
						"95",
						string.Empty,
						string.Empty
					}
				},
				{
					'ツ'.ToString() + 'チ'.ToString() + 'グ'.ToString() + 'モ',
					new string[]
					{
						"96",
						string.Empty,
						string.Empty
					}
				},
				{
					'ウ'.ToString() + 'ワ'.ToString() + 'バ'.ToString() + 'ミ',
					new string[]
					{
						"97",
						string.Empty,
						string.Empty
					}
				},
				{
					'ウ'.ToString() + 'ル'.ToString() + 'ス'.ToString() + 'ラ',
					new string[]
					{
						"98",
						string.Empty,
						string.Empty
					}
				},
				{
					'ス'.ToString() + 'ト'.ToString() + 'レ'.ToString() + 'ガ',
					new string[]
					{
						"99",
						string.Empty,
						string.Empty
					}
				}
			};
			// Keys follow the pattern "cn", a two-digit code, an underscore and a three-digit
			// suffix such as 100, 101, 110 or 200. The two-digit parts cover the same codes that
			// appear in database. Each value holds four floats: the first two are negative, and
			// the third and fourth are equal in every entry. Entries that share a code mostly
			// share values; for example, cn09_100 and cn09_221 both hold -1003, -1538, 0.4, 0.4.
			// The exception is cn16: its 200 and 201 entries use -1523 as the second value, where
			// its 100 and 101 entries use -1495.
			fcdatabase = new Dictionary<string, float[]>
			{
				{
					"cn00_100",
					new float[]
					{
						-996f,
						-1555f,
						0.4f,
						0.4f
					}
				},
				{
					"cn00_110",
					new float[]
					{
						-996f,
						-1555f,
						0.4f,
						0.4f
					}
				},
				{
					"cn00_120",
					new float[]
					{
						-996f,
						-1555f,
						0.4f,
						0.4f
					}
				},
				{
					"cn00_130",
					new float[]
					{
						-996f,
						-1555f,
						0.4f,
						0.4f
					}
				},
				{
					"cn00_200",
					new float[]
					{
						-996f,
						-1555f,
						0.4f,
						0.4f
					}
				},
				{
					"cn00_210",
					new float[]
					{
						-996f,
						-1555f,
						0.4f,
						0.4f
					}
				},
				{
					"cn00_220",
					new float[]
					{
						-996f,
						-1555f,
						0.4f,
						0.4f
					}
				},
				{
					"cn00_230",
					new float[]
					{
						-996f,
						-1555f,
						0.4f,
						0.4f
					}
				},
				{
					"cn01_100",
					new float[]
					{
						-1002f,
						-1520f,
						0.4f,
						0.4f
					}
				},
				{
					"cn01_101",
					new float[]
					{
						-1002f,
						-1520f,
						0.4f,
						0.4f
					}
				},
				{
					"cn01_110",
					new float[]
					{
						-1002f,
						-1520f,
						0.4f,
						0.4f
					}
				},
				{
					"cn01_111",
					new float[]
					{
						-1002f,
						-1520f,
						0.4f,
						0.4f
					}
				},
				{
					"cn01_120",
					new float[]
					{
						-1002f,
						-1520f,
						0.4f,
						0.4f
					}
				},
				{
					"cn01_121",
					new float[]
					{
						-1002f,
						-1520f,
						0.4f,
						0.4f
					}
				},
				{
					"cn02_100",
					new float[]
					{
						-1000f,
						-1505f,
						0.4f,
						0.4f
					}
				},
				{
					"cn02_101",
					new float[]
					{
						-1000f,
						-1505f,
						0.4f,
						0.4f
					}
				},
				{
					"cn02_110",
					new float[]
					{
						-1000f,
						-1505f,
						0.4f,
						0.4f
					}
				},
				{
					"cn02_111",
					new float[]
					{
						-1000f,
						-1505f,
						0.4f,
						0.4f
					}
				},
				{
					"cn03_100",
					new float[]
					{
						-1002f,
						-1488f,
						0.39f,
						0.39f
					}
				},
				{
					"cn03_101",
					new float[]
					{
						-1002f,
						-1488f,
						0.39f,
						0.39f
					}
				},
				{
					"cn03_110",
					new float[]
					{
						-1002f,
						-1488f,
						0.39f,
						0.39f
					}
				},
				{
					"cn03_111",
					new float[]
					{
						-1002f,
						-1488f,
						0.39f,
						0.39f
					}
				},
				{
					"cn04_100",
					new float[]
					{
						-1003f,
						-1539f,
						0.4f,
						0.4f
					}
				},
				{
					"cn04_101",
					new float[]
					{
						-1003f,
						-1539f,
						0.4f,
						0.4f
					}
				},
				{
					"cn04_110",
					new float[]
					{
						-1003f,
						-1539f,
						0.4f,
						0.4f
					}
				},
				{
					"cn04_111",
					new float[]
					{
						-1003f,
						-1539f,
						0.4f,
						0.4f
					}
				},
				{
					"cn05_100",
					new float[]
					{
						-1001f,
						-1490f,
						0.38f,
						0.38f
					}
				},
				{
					"cn05_101",
					new float[]
					{
						-1001f,
						-1490f,
						0.38f,
						0.38f
					}
				},
				{
					"cn05_110",
					new float[]
					{
						-1001f,
						-1490f,
						0.38f,
						0.38f
					}
				},
				{
					"cn05_111",
					new float[]
					{
						-1001f,
						-1490f,
						0.38f,
						0.38f
					}
				},
				{
					"cn05_120",
					new float[]
					{
						-1001f,
						-1490f,
						0.38f,
						0.38f
					}
				},
				{
					"cn05_121",
					new float[]
					{
						-1001f,
						-1490f,
						0.38f,
						0.38f
					}
				},
				{
					"cn06_100",
					new float[]
					{
						-1000f,
						-1505f,
						0.38f,
						0.38f
					}
				},
				{
					"cn06_101",
					new float[]
					{
						-1000f,
						-1505f,
						0.38f,
						0.38f
					}
				},
				{
					"cn06_110",
					new float[]
					{
						-1000f,
						-1505f,
						0.38f,
						0.38f
					}
				},
				{
					"cn06_111",
					new float[]
					{
						-1000f,
						-1505f,
						0.38f,
						0.38f
					}
				},
				{
					"cn07_100",
					new float[]
					{
						-1000f,
						-1525f,
						0.4f,
						0.4f
					}
				},
				{
					"cn07_101",
					new float[]
					{
						-1000f,
						-1525f,
						0.4f,
						0.4f
					}
				},
				{
					"cn07_110",
					new float[]
					{
						-1000f,
						-1525f,
						0.4f,
						0.4f
					}
				},
				{
					"cn07_111",
					new float[]
					{
						-1000f,
						-1525f,
						0.4f,
						0.4f
					}
				},
				{
					"cn07_120",
					new float[]
					{
						-1000f,
						-1525f,
						0.4f,
						0.4f
					}
				},
				{
					"cn07_121",
					new float[]
					{
						-1000f,
						-1525f,
						0.4f,
						0.4f
					}
				},
				{
					"cn08_100",
					new float[]
					{
						-999f,
						-1509f,
						0.4f,
						0.4f
					}
				},
				{
					"cn08_101",
					new float[]
					{
						-999f,
						-1509f,
						0.4f,
						0.4f
					}
				},
				{
					"cn08_110",
					new float[]
					{
						-999f,
						-1509f,
						0.4f,
						0.4f
					}
				},
				{
					"cn08_111",
					new float[]
					{
						-999f,
						-1509f,
						0.4f,
						0.4f
					}
				},
				{
					"cn08_120",
					new float[]
					{
						-999f,
						-1509f,
						0.4f,
						0.4f
					}
				},
				{
					"cn08_121",
					new float[]
					{
						-999f,
						-1509f,
						0.4f,
						0.4f
					}
				},
				{
					"cn09_100",
					new float[]
					{
						-1003f,
						-1538f,
						0.4f,
						0.4f
					}
				},
				{
					"cn09_101",
					new float[]
					{
						-1003f,
						-1538f,
						0.4f,
						0.4f
					}
				},
				{
					"cn09_110",
					new float[]
					{
						-1003f,
						-1538f,
						0.4f,
						0.4f
					}
				},
				{
					"cn09_111",
					new float[]
					{
						-1003f,
						-1538f,
						0.4f,
						0.4f
					}
				},
				{
					"cn09_120",
					new float[]
					{
						-1003f,
						-1538f,
						0.4f,
						0.4f
					}
				},
				{
					"cn09_121",
					new float[]
					{
						-1003f,
						-1538f,
						0.4f,
						0.4f
					}
				},
				{
					"cn09_200",
					new float[]
					{
						-1003f,
						-1538f,
						0.4f,
						0.4f
					}
				},
				{
					"cn09_201",
					new float[]
					{
						-1003f,
						-1538f,
						0.4f,
						0.4f
					}
				},
				{
					"cn09_210",
					new float[]
					{
						-1003f,
						-1538f,
						0.4f,
						0.4f
					}
				},
				{
					"cn09_211",
					new float[]
					{
						-1003f,
						-1538f,
						0.4f,
						0.4f
					}
				},
				{
					"cn09_220",
					new float[]
					{
						-1003f,
						-1538f,
						0.4f,
						0.4f
					}
				},
				{
					"cn09_221",
					new float[]
					{
						-1003f,
						-1538f,
						0.4f,
						0.4f
					}
				},
				{
					"cn10_100",
					new float[]
					{
						-996f,
						-1513f,
						0.4f,
						0.4f
					}
				},
				{
					"cn10_101",
					new float[]
					{
						-996f,
						-1513f,
						0.4f,
						0.4f
					}
				},
				{
					"cn10_110",
					new float[]
					{
						-996f,
						-1513f,
						0.4f,
						0.4f
					}
				},
				{
					"cn10_111",
					new float[]
					{
						-996f,
						-1513f,
						0.4f,
						0.4f
					}
				},
				{
					"cn10_200",
					new float[]
					{
						-996f,
						-1513f,
						0.4f,
						0.4f
					}
				},
				{
					"cn10_201",
					new float[]
					{
						-996f,
						-1513f,
						0.4f,
						0.4f
					}
				},
				{
					"cn10_210",
					new float[]
					{
						-996f,
						-1513f,
						0.4f,
						0.4f
					}
				},
				{
					"cn10_211",
					new float[]
					{
						-996f,
						-1513f,
						0.4f,
						0.4f
					}
				},
				{
					"cn11_100",
					new float[]
					{
						-1014f,
						-1506f,
						0.4f,
						0.4f
					}
				},
				{
					"cn11_101",
					new float[]
					{
						-1014f,
						-1506f,
						0.4f,
						0.4f
					}
				},
				{
					"cn12_100",
					new float[]
					{
						-1000f,
						-1539f,
						0.4f,
						0.4f
					}
				},
				{
					"cn12_101",
					new float[]
					{
						-1000f,
						-1539f,
						0.4f,
						0.4f
					}
				},
				{
					"cn12_110",
					new float[]
					{
						-1000f,
						-1539f,
						0.4f,
						0.4f
					}
				},
				{
					"cn12_111",
					new float[]
					{
						-1000f,
						-1539f,
						0.4f,
						0.4f
					}
				},
				{
					"cn12_120",
					new float[]
					{
						-1000f,
						-1539f,
						0.4f,
						0.4f
					}
				},
				{
					"cn12_121",
					new float[]
					{
						-1000f,
						-1539f,
						0.4f,
						0.4f
					}
				},
				{
					"cn13_100",
					new float[]
					{
						-1001f,
						-1555f,
						0.4f,
						0.4f
					}
				},
				{
					"cn13_101",
					new float[]
					{
						-1001f,
						-1555f,
						0.4f,
						0.4f
					}
				},
				{
					"cn13_110",
					new float[]
					{
						-1001f,
						-1555f,
						0.4f,
						0.4f
					}
				},
				{
					"cn13_111",
					new float[]
					{
						-1001f,
						-1555f,
						0.4f,
						0.4f
					}
				},
				{
					"cn14_100",
					new float[]
					{
						-1002f,
						-1509f,
						0.38f,
						0.38f
					}
				},
				{
					"cn14_101",
					new float[]
					{
						-1002f,
						-1509f,
						0.38f,
						0.38f
					}
				},
				{
					"cn14_110",
					new float[]
					{
						-1002f,
						-1509f,
						0.38f,
						0.38f
					}
				},
				{
					"cn14_111",
					new float[]
					{
						-1002f,
						-1509f,
						0.38f,
						0.38f
					}
				},
				{
					"cn15_100",
					new float[]
					{
						-970f,
						-1529f,
						0.39f,
						0.39f
					}
				},
				{
					"cn15_101",
					new float[]
					{
						-970f,
						-1529f,
						0.39f,
						0.39f
					}
				},
				{
					"cn15_110",
					new float[]
					{
						-970f,
						-1529f,
						0.39f,
						0.39f
					}
				},
				{
					"cn15_111",
					new float[]
					{
						-970f,
						-1529f,
						0.39f,
						0.39f
					}
				},
				{
					"cn16_100",
					new float[]
					{
						-992f,
						-1495f,
						0.39f,
						0.39f
					}
				},
				{
					"cn16_101",
					new float[]
					{
						-992f,
						-1495f,
						0.39f,
						0.39f
					}
				},
				{
					"cn16_200",
					new float[]
					{
						-992f,
						-1523f,
						0.39f,
						0.39f
					}
				},
				{
					"cn16_201",
					new float[]
					{
						-992f,
						-1523f,
						0.39f,
						0.39f
					}
				},
				{
					"cn17_100",
					new float[]
					{
						-999f,
						-1505f,
						0.4f,
						0.4f
					}
				},
				{
					"cn17_101",
					new float[]
					{
						-999f,
						-1505f,
						0.4f,
						0.4f
					}
				},
				{
					"cn17_110",
					new float[]
					{
						-999f,
						-1505f,
						0.4f,
						0.4f
					}
				},
				{
					"cn17_111",
					new float[]
					{
						-999f,
						-1505f,
						0.4f,
						0.4f
					}
				},
				{
					"cn18_100",
					new float[]
					{
						-1017f,
						-1540f,
						0.4f,
						0.4f
					}
				},
				{
					"cn18_101",
					new float[]
					{
						-1017f,
						-1540f,
						0.4f,
						0.4f
					}
				},
				{
					"cn18_110",
					new float[]
					{
						-1017f,
						-1540f,
						0.4f,
						0.4f
					}
				},
				{
					"cn18_111",
					new float[]
					{
						-1017f,
						-1540f,
						0.4f,
						0.4f
					}
				},
				{
					"cn19_100",
					new float[]
					{
						-1008f,
						-1535f,
						0.4f,
						0.4f
					}
				},
				{
					"cn19_101",
					new float[]
					{
						-1008f,
						-1535f,
						0.4f,
						0.4f
					}
				},
				{
					"cn19_110",
					new float[]
					{
						-1008f,
						-1535f,
						0.4f,
						0.4f
					}
				},
				{
					"cn19_111",
					new float[]
					{
						-1008f,
						-1535f,
						0.4f,
						0.4f
					}
				},
				{
					"cn20_100",
					new float[]
					{
						-1000f,
						-1538f,
						0.4f,
						0.4f
					}
				},
				{
					"cn20_101",
					new float[]
					{
						-1000f,
						-1538f,
						0.4f,
						0.4f
					}
				},
				{
					"cn20_110",
					new float[]
					{
						-1000f,
						-1538f,
						0.4f,
						0.4f
					}
				},
				{
					"cn20_111",
					new float[]
					{
						-1000f,
						-1538f,
						0.4f,
						0.4f
					}
				},
				{
					"cn81_100",
					new float[]
					{
						-975f,
						-1428f,
						0.33f,
						0.33f
					}
				},
				{
					"cn81_101",
					new float[]
					{
						-975f,
						-1428f,
						0.33f,
						0.33f
					}
				},
				{
					"cn81_200",
					new float[]
					{
						-975f,
						-1428f,
						0.33f,
						0.33f
					}
				},
				{
					"cn81_201",
					new float[]
					{
						-975f,
						-1428f,
						0.33f,
						0.33f
					}
				},
				{
					"cn82_100",
					new float[]
					{
						-990f,
						-1608f,
						0.45f,
						0.45f
					}
				},
				{
					"cn82_200",
					new float[]
					{
						-990f,
						-1608f,
						0.45f,
						0.45f
					}
				},
				{
					"cn83_100",
					new float[]
					{
						-1025f,
						-1546f,
						0.4f,
						0.4f
					}
				},
				{
					"cn91_100",
					new float[]
					{
						-1006f,
						-1458f,
						0.4f,
						0.4f
					}
				},
				{
					"cn91_101",
					new float[]
					{
						-1006f,
						-1458f,
						0.4f,
						0.4f
					}
				},
				{
					"cn91_102",
					new float[]
					{
						-1006f,
						-1458f,
						0.4f,
						0.4f
					}
				},
				{
					"cn91_103",
					new float[]
					{
						-1006f,
						-1458f,
						0.4f,
						0.4f
					}
				},
				{
					"cn92_100",
					new float[]
					{
						-990f,
						-1396f,
						0.33f,
						0.33f
					}
				},
				{
					"cn93_100",
					new float[]
					{
						-999f,
						-1470f,
						0.4f,
						0.4f
					}
				},
				{
					"cn93_101",
					new float[]
					{
						-999f,
						-1470f,
						0.4f,
						0.4f
					}
				},
				{
					"cn93_102",
					new float[]
					{
						-999f,
						-1470f,
						0.4f,
						0.4f
					}
				},
				{
					"cn93_103",
					new float[]
					{
						-999f,
						-1470f,
						0.4f,
						0.4f
					}
				},
				{
					"cn94_100",
					new float[]
					{
						-995f,
						-1502f,
						0.4f,
						0.4f
					}
				},
				{
					"cn94_101",
					new float[]
					{
						-995f,
						-1502f,
						0.4f,
						0.4f
					}
				},
				{
					"cn94_102",
					new float[]
					{
						-995f,
						-1502f,
						0.4f,
						0.4f
					}
				},
				{
					"cn94_103",
					new float[]
					{
						-995f,
						-1502f,
						0.4f,
						0.4f
					}
				},
				{
					"cn94_104",
					new float[]
					{
						-995f,
						-1502f,
						0.4f,
						0.4f
					}
				},
				{
					"cn95_100",
					new float[]
					{
						-1005f,
						-1496f,
						0.4f,
						0.4f
					}
				},
				{
					"cn96_100",
					new float[]
					{
						-1002f,
						-1484f,
						0.36f,
						0.36f
					}
				},
				{
					"cn96_101",
					new float[]
					{
						-1002f,
						-1484f,
						0.36f,
						0.36f
					}
				},
				{
					"cn96_102",
					new float[]
					{
						-1002f,
						-1484f,
						0.36f,
						0.36f
					}
				},
				{
					"cn96_103",
					new float[]
					{
						-1002f,
						-1484f,
						0.36f,
						0.36f
					}
				},
				{
					"cn97_100",
					new float[]
					{
						-1020f,
						-1518f,
						0.4f,
						0.4f
					}
				},
				{
					"cn98_100",
					new float[]
					{
						-992f,
						-1492f,
						0.4f,
						0.4f
					}
				},
				{
					"cn99_100",
					new float[]
					{
						-1005f,
						-1500f,
						0.4f,
						0.4f
					}
				}
			};
		}

		/// <summary>
		/// The public constructor is empty. Creating an instance still triggers the static
		/// constructor first if it has not yet run. The instance holds no data of its own, so
		/// callers reach the tables through the static fields whether or not they construct an
		/// object.
		/// </summary>
		public XmlDataBase()
		{
		}

		/// <summary>
		/// Maps a name key to its string array, and the same two-digit codes in element 0 appear in
		/// the keys of fcdatabase. A lookup returns a reference to the stored array, not a copy.
		/// Writing to an element of a looked-up array therefore changes that entry for every later
		/// caller.
		/// </summary>
		public static Dictionary<string, string[]> database;

		/// <summary>
		/// Maps a "cn" key to its four floats. Every entry gets its own array even where values
		/// repeat, so changing the array for cn00_100 leaves cn00_110 untouched. Suffixes are not
		/// the same for every code: cn11 has only 100 and 101, so a key such as cn11_110 is absent
		/// and throws through the indexer.
		/// </summary>
		public static Dictionary<string, float[]> fcdatabase;
	}
}
