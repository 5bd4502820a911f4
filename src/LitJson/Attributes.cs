/*
 * Attribute types that mark fields or properties to ignore, include or rename in JSON, and a
 * class-level attribute that lists member names to ignore. Each one only stores the arguments it
 * is given.
 */
using System;
using System.Collections.Generic;


namespace LitJson
{
	[AttributeUsageAttribute(AttributeTargets.Field
		| AttributeTargets.Property)]
	public class JsonIgnore : Attribute
	{
		/// <summary>
		/// With no argument, the attribute ignores both directions by combining the two flags with
		/// a bitwise OR.
		/// </summary>
		public JsonIgnore() : this(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing) {}
		
		public JsonIgnore(JsonIgnoreWhen usage)
		{
			this.Usage = usage;
		}
		
		public JsonIgnoreWhen Usage { get; private set; }
	}

	[AttributeUsageAttribute(AttributeTargets.Class | AttributeTargets.Struct,
		AllowMultiple=true)]
	public class JsonIgnoreMember : Attribute
	{
		/// <summary>
		/// The params array is passed to the collection constructor, so both forms store their
		/// names the same way.
		/// </summary>
		public JsonIgnoreMember(params string[] members) : this((ICollection<string>) members) {}

		public JsonIgnoreMember(ICollection<string> members)
		{
			// Copying into a HashSet drops duplicate names.
			Members = new HashSet<string>(members);
		}

		public HashSet<string> Members { get; private set; }
	}

	[AttributeUsageAttribute(AttributeTargets.Field
		| AttributeTargets.Property)]
	public class JsonInclude : Attribute {}

	[AttributeUsageAttribute(AttributeTargets.Field
		| AttributeTargets.Property)]
	public class JsonAlias : Attribute
	{
		/// <summary>
		/// By default only the alias is used, because acceptOriginalName is false.
		/// </summary>
		public JsonAlias(string aliasName, bool acceptOriginalName = false)
		{
			Alias = aliasName;
			AcceptOriginal = acceptOriginalName;
		}

		public string Alias { get; private set; }
		public bool AcceptOriginal { get; private set; }
	}
}
