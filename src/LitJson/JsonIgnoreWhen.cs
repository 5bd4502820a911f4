using System;

namespace LitJson {
	/// <summary>
	/// Operations that a field with <see cref="JsonIgnoreAttribute"/> should be ignored when.
	/// </summary>
	[Flags]
	public enum JsonIgnoreWhen {
		/// <summary>
		/// Flags, so Serializing | Deserializing, which is 3, ignores the field both ways.
		/// </summary>
		Never = 0,
		Serializing = 1,
		Deserializing = 2,
	}
}
