/*
 * Names the three plist formats a caller can pick: Auto, Binary or Xml.
 */
using System.Xml;
using UnityEngine;
using ICSharpCode.SharpZipLib.GZip;

namespace PlistCS {
	public enum plistType
	{
		Auto,
		Binary,
		Xml
	}
}
