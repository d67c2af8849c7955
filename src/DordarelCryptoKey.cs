/*
 * Builds, once per program run, a static lookup table from video tag strings to key strings, and
 * lets each instance select one entry by tag. The static constructor fills the table before any
 * instance or static member is used, so Setup always finds it populated unless other code has
 * replaced the public field. Setup copies the key for a known tag into the instance field d and
 * records the tag in VideoTag. Every other field keeps its initial value, because nothing in this
 * class writes to it.
 */
using System.Collections.Generic;

//--------------------------------------------------
// 動画鍵クラス
//--------------------------------------------------
public class DordarelCryptoKey{
	/// <summary>
	/// Runs once, before the first use of the class, and fills VideoTagTable with 150 entries.
	/// Dictionary.Add throws on a repeated key, so adding a duplicate tag below would make the
	/// type's initialization fail and leave the class unusable for the rest of the run.
	/// </summary>
	static DordarelCryptoKey()
	{
		// The table is filled in a local variable and stored in the static field only at the end,
		// so VideoTagTable never refers to a half-built table.
		Dictionary<string, string> kariTable = new Dictionary<string, string> ();
		// Tags eventmv00 to eventmv39 each come in two forms, the plain tag and one with an "_l"
		// suffix, which gives 80 entries. The two forms are separate keys, so each needs its own
		// entry.
		kariTable.Add ("eventmv00", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv00_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv01", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv01_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv02", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv02_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv03", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv03_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv04", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv04_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv05", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv05_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv06", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv06_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv07", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv07_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv08", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv08_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv09", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv09_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv10", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv10_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv11", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv11_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv12", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv12_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv13", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv13_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv14", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv14_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv15", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv15_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv16", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv16_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv17", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv17_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv18", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv18_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv19", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv19_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv20", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv20_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv21", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv21_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv22", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv22_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv23", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv23_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv24", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv24_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv25", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv25_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv26", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv26_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv27", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv27_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv28", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv28_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv29", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv29_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv30", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv30_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv31", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv31_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv32", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv32_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv33", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv33_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv34", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv34_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv35", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv35_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv36", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv36_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv37", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv37_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv38", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv38_l", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv39", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv39_l", "VIDEO_KEY_PLACEHOLDER");
	// The range eventmv200 to eventmv230 has 31 entries and no "_l" forms, so
	// Setup("eventmv200_l") returns false.
	kariTable.Add ("eventmv200", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv201", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv202", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv203", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv204", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv205", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv206", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv207", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv208", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv209", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv210", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv211", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv212", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv213", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv214", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv215", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv216", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv217", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv218", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv219", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv220", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv221", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv222", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv223", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv224", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv225", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv226", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv227", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv228", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv229", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("eventmv230", "VIDEO_KEY_PLACEHOLDER");
	// Stream tags run from stream_010 to stream_390 in steps of 10, which is 39 entries. A tag
	// between the steps, such as stream_015, is not in the table.
	kariTable.Add ("stream_010", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_020", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_030", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_040", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_050", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_060", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_070", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_080", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_090", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_100", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_110", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_120", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_130", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_140", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_150", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_160", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_170", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_180", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_190", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_200", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_210", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_220", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_230", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_240", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_250", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_260", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_270", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_280", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_290", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_300", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_310", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_320", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_330", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_340", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_350", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_360", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_370", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_380", "VIDEO_KEY_PLACEHOLDER");
	kariTable.Add ("stream_390", "VIDEO_KEY_PLACEHOLDER");
	// Publishes the finished table. The field is public and static, so any code can add entries to
	// it or swap it out, and every instance sees the change.
	VideoTagTable = kariTable;
	}
	/// <summary>
	/// Holds the key for the tag chosen by the last successful Setup. It stays empty until Setup
	/// succeeds, and a failed Setup leaves the previous key in place.
	/// </summary>
	public string	d				= string.Empty;			// Ｉ ： 鍵
	/// <summary>
	/// Holds the tag that matches d. It is null until the first successful Setup, so code that
	/// reads it must check for that.
	/// </summary>
	public string	VideoTag;
	/// <summary>
	/// Starts empty and is never assigned in this class.
	/// </summary>
	public string	e				= string.Empty;			
	/// <summary>
	/// Starts empty and is never assigned in this class.
	/// </summary>
	public string	vwhstryApiKey	= string.Empty;			// 視聴履歴APIキー
	/// <summary>
	/// Starts with a fixed value, and this class never changes it.
	/// </summary>
	public string	s				= "S_KEY_PLACEHOLDER";	// Ｓ
	/// <summary>
	/// Like s, this starts with a fixed value that this class never changes.
	/// </summary>
	public string	a				= "K_KEY_PLACEHOLDER";	// Ｋ
	/// <summary>
	/// Maps each tag to its key string. It is shared by all instances and filled by the static
	/// constructor.
	/// </summary>
	public static Dictionary<string,string> VideoTagTable;

	//--------
	// 動画ＩＤ設定
	//--------
	public bool Setup( string tag )
	{
		// The lookup is case-sensitive and must match the whole string, so "EventMV05" or
		// "eventmv05 " does not match. A null tag makes ContainsKey throw ArgumentNullException
		// rather than return false. For example, Setup("eventmv05_l") sets d to that entry's key,
		// sets VideoTag to "eventmv05_l" and returns true. Setup("eventmv40") finds no entry,
		// because the plain range stops at 39, and returns false without touching either field.
		if (VideoTagTable.ContainsKey (tag)) {
			// d is assigned before VideoTag, but neither is written unless the tag was found. A
			// successful call therefore always leaves the pair consistent.
			d = VideoTagTable [tag];
			VideoTag = tag;
			return true;
		} else return false;
	}
}
