/**
 * The game's small reader of its own XML texts (decks, collection, presets, skirmishes, news, chat lists).
 * Read() steps to the next tag, opening or closing; Read(parentTag) is false once it reaches </parentTag>.
 * tagName has no <, > or closing slash; a self-closing tag keeps its slash ("shuffle/").
 * Attributes are not part of the name.
 */
public class XmlReader {
	private string xml;
	private int position; // just past the tag read last

	public string tagName = "";
	public bool isOpeningTag;

	public XmlReader(string xml) {
		this.xml = xml;
	}

	public bool Read() {
		int start = xml.IndexOf('<', position);
		int end = start == -1 ? -1 : xml.IndexOf('>', start);
		if (end == -1) {
			return false;
		}
		string tag = nameAt(start, end);
		isOpeningTag = !tag.StartsWith("/");
		tagName = isOpeningTag ? tag : tag.Substring(1);
		position = end + 1;
		return true;
	}

	public bool Read(string parentTag) {
		return Read() && (isOpeningTag || tagName != parentTag);
	}

	// What lies between the opening tag read last and its closing tag, nested tags included
	public string rawContent {
		get {
			int depth = 1;
			int at = position;
			while (isOpeningTag) {
				int start = xml.IndexOf('<', at);
				int end = start == -1 ? -1 : xml.IndexOf('>', start);
				if (end == -1) {
					break;
				}
				string tag = nameAt(start, end);
				if (tag == tagName) {
					depth++;
				} else if (tag == "/" + tagName && --depth == 0) {
					return xml.Substring(position, start - position);
				}
				at = end + 1;
			}
			return "";
		}
	}

	// The same without the white space around it
	public string content {
		get { return rawContent.Trim(); }
	}

	private string nameAt(int start, int end) {
		string tag = xml.Substring(start + 1, end - start - 1);
		int space = tag.IndexOf(' ');
		return space == -1 ? tag : tag.Substring(0, space);
	}
}
