/*
 * Declares only value sets with no logic: occurrence counts, group kinds, declared content,
 * literal kinds, case folding, attribute presence and attribute types, plus a parser State list.
 * The first listed member of each enum is its default value of zero.
 */
using System.Web;

namespace ValtaVik
{
	public enum Occurrence {
		Required,
		Optional,
		ZeroOrMore,
		OneOrMore
	}

	public enum GroupType {
		None,
		And,
		Or,
		Sequence,
		
	}

	public enum DeclaredContent {
		Default, 
		CDATA, 
		RCDATA, 
		EMPTY
	}

	public enum LiteralType {
		CDATA,
		SDATA,
		PI
	}

	public enum CaseFolding {
		None,
		ToUpper,
		ToLower
	}

	/// <summary>
	/// This enum has no access modifier, so it is internal to the assembly, unlike the public enums
	/// around it.
	/// </summary>
	enum State {
		Initial,
		Markup,
		EndTag,
		Attr,
		AttrValue,
		Text,
		PartialTag,
		AutoClose,
		CData,
		PartialText,
		PseudoStartTag,
		Eof
	}

	public enum AttributePresence {
		Default,
		Fixed,
		Required,
		Implied
	}

	public enum AttributeType {
		Default,
		CDATA,
		ENTITY,
		ENTITIES,
		ID,
		IDREF,
		IDREFS,
		NAME,
		NAMES,
		NMTOKEN,
		NMTOKENS,
		NUMBER,
		NUMBERS,
		NUTOKEN,
		NUTOKENS,
		NOTATION,
		ENUMERATION
	}

}
