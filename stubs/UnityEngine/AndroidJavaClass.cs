// Stand-in for Unity's AndroidJavaClass (a Java class reached from C#). There is no Java VM here: a static
// field reads from a table of the device's values (the OS version's SDK level), or the type's default.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaClass
	{
		/// <summary>The device's static fields, "class.field" → value.</summary>
		public static readonly Dictionary<string, object> Statics = new Dictionary<string, object>
		{
			{ "android.os.Build$VERSION.SDK_INT", 23 },
		};

		readonly string className;

		public AndroidJavaClass(string className) { this.className = className; }

		public T GetStatic<T>(string fieldName)
		{
			object v;
			return Statics.TryGetValue(className + "." + fieldName, out v) ? (T)v : default(T);
		}
	}
}
