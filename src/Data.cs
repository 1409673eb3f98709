/*
 * Builds an in-memory model from a parsed JSON object. Data reads the top-level arrays "items",
 * "chapters", "experts" and "idles" and hands each element to the matching class's constructor.
 * Each constructor reads its own keys and falls back to a default when a key is missing. If an
 * array key is missing or not an array, that field stays null rather than empty. Chapter and Page
 * also have copy constructors that build new Page objects and item arrays, so changing a copy's
 * pages leaves the loaded chapter's pages unchanged.
 */
using UnityEngine;

public class Data {
	public Item[] items;
	public Chapter[] chapters;
	public Expert[] experts;
	public Idle[] idles;
	
	public Data(JSONObject obj) {
		if(obj.HasField("items") && obj.GetField("items").IsArray) {
			items = new Item[obj.GetField("items").list.Count];
			
			for (int i = 0; i < obj.GetField("items").list.Count; i++) {
				items[i] = new Item(obj.GetField("items").list[i]);
			}
		}
		
		if(obj.HasField("chapters") && obj.GetField("chapters").IsArray) {
			chapters = new Chapter[obj.GetField("chapters").list.Count];
			
			for (int i = 0; i < obj.GetField("chapters").list.Count; i++) {
				chapters[i] = new Chapter(obj.GetField("chapters").list[i]);
			}
		}
		
		if(obj.HasField("experts") && obj.GetField("experts").IsArray) {
			experts = new Expert[obj.GetField("experts").list.Count];
			
			for (int i = 0; i < obj.GetField("experts").list.Count; i++) {
				experts[i] = new Expert(obj.GetField("experts").list[i]);
			}
		}
		
		if(obj.HasField("idles") && obj.GetField("idles").IsArray) {
			idles = new Idle[obj.GetField("idles").list.Count];
			
			for (int i = 0; i < obj.GetField("idles").list.Count; i++) {
				idles[i] = new Idle(obj.GetField("idles").list[i]);
			}
		}
	}
	
	/// <summary>
	/// Does a linear, case-sensitive search and returns the first chapter whose name matches, or
	/// null if none does. It throws if chapters is null because the JSON had no "chapters" array.
	/// </summary>
	public Chapter GetChapter(string chapter) {
		for(int i = 0; i < chapters.Length; i++) {
			if(chapters[i].chapter == chapter) {
				return chapters[i];
			}
		}
		
		return null;
	}
}

public class Item {
	public string id = string.Empty;
	public string type = string.Empty;
	/// <summary>
	/// experts and brolls stay null, not empty, when their key is absent or not an array.
	/// ExpertGroupController tests experts for null to decide whether to show any coins.
	/// </summary>
	public string[] experts;
	public string sprite = string.Empty;
	public string text = string.Empty;
	public float[] brolls;
	public int weight = 1;
	public bool enabled = false;

	public Item(JSONObject obj) {
		id = obj.HasField("id") ? obj.GetField("id").str : string.Empty;
		type = obj.HasField("type") ? obj.GetField("type").str : string.Empty;
		sprite = obj.HasField("sprite") ? obj.GetField("sprite").str : string.Empty;
		text = obj.HasField("text") ? obj.GetField("text").str : string.Empty;
		// A missing "weight" gives 1. The int cast truncates a JSON number toward zero, so 2.7
		// becomes 2.
		weight = obj.HasField("weight") ? (int)obj.GetField("weight").n : 1;
		
		if(obj.HasField("experts") && obj.GetField("experts").IsArray) {
			experts = new string[obj.GetField("experts").list.Count];
			
			for (int i = 0; i < obj.GetField("experts").list.Count; i++) {
				experts[i] = obj.GetField("experts").list[i].str;
			}
		}
		
		if(obj.HasField("brolls") && obj.GetField("brolls").IsArray) {
			brolls = new float[obj.GetField("brolls").list.Count];
			
			for (int i = 0; i < obj.GetField("brolls").list.Count; i++) {
				brolls[i] = obj.GetField("brolls").list[i].f;
			}
		}
		
		enabled = obj.HasField("enabled") ? obj.GetField("enabled").b : false;
	}
}

public class Chapter {
	public string chapter = string.Empty;
	public Page[] pages;
	public Chapter(JSONObject obj) {
		chapter = obj.HasField("chapter") ? obj.GetField("chapter").str : string.Empty;
		if(obj.HasField("pages") && obj.GetField("pages").IsArray) {
			pages = new Page[obj.GetField("pages").list.Count];
			for (int i = 0; i < obj.GetField("pages").list.Count; i++) {
				pages[i] = new Page(obj.GetField("pages").list[i]);
			}
		}
	}
	
	public Chapter() {}
	/// <summary>
	/// Makes a deep copy with a new page array, new Page objects and new item arrays. It throws if
	/// the source has null pages, which happens for a chapter loaded without a "pages" array or
	/// made with the empty constructor.
	/// </summary>
	public Chapter(Chapter c) {
		chapter = c.chapter;
		pages = new Page[c.pages.Length];
		for(int i = 0; i < c.pages.Length; i++) {
			pages[i] = new Page(c.pages[i]);
		}
	}
	public class Page {
		public int no;
		public string[] items;
		public Page(JSONObject obj) {
			// A missing "no" gives page number 0.
			no = obj.HasField("no") ? (int)obj.GetField("no").n : 0;
			
			if(obj.HasField("items") && obj.GetField("items").IsArray) {
				items = new string[obj.GetField("items").list.Count];
				for (int i = 0; i < obj.GetField("items").list.Count; i++) {
					items[i] = obj.GetField("items").list[i].str;
				}
			}
		}
		
		public Page() {}
		/// <summary>
		/// It throws if the source page's items is null, which happens for a page loaded without an
		/// "items" array or made with the empty constructor.
		/// </summary>
		public Page(Page p) {
			no = p.no;
			items = new string[p.items.Length];
			for(int i = 0; i < p.items.Length; i++) {
				items[i] = p.items[i];
			}
		}
	}
}

public class Expert {
	public string id;
	public string name;

	public Expert(JSONObject obj) {
		id = obj.HasField("id") ? obj.GetField("id").str : string.Empty;
		name = obj.HasField("name") ? obj.GetField("name").str : string.Empty;
	}
}

public class Idle {
	public string video = string.Empty;
	public string audio = string.Empty;
	public Idle(JSONObject obj) {
		video = obj.HasField("video") ? obj.GetField("video").str : string.Empty;
		audio = obj.HasField("audio") ? obj.GetField("audio").str : string.Empty;
	}
}
