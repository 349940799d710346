using System;
using System.Collections.Generic;
using System.IO;

namespace GX_3R_Program_Loader
{
	/// <summary>
	/// The program's INI file, in managed code with the rules of the Windows profile API: section
	/// and key names match without regard to case, and every write goes to the file at once.
	/// </summary>
	public class IniFile
	{
		private string m_Path;

		/// <summary>
		/// The file may not exist yet: the first write creates it.
		/// </summary>
		public IniFile(string path)
		{
			m_Path = path;
		}

		/// <summary>
		/// Get gives "" for an absent key. Set writes KEY=value into the section, adding the
		/// section and the key where they are absent and leaving every other line as it was.
		/// </summary>
		public string this[string section, string key]
		{
			get
			{
				return GetValue(section, key, "");
			}
			set
			{
				List<string> lines = ReadLines();
				int sectionEnd;
				int keyLine = Find(lines, section, key, out sectionEnd);
				string entry = key + "=" + value;
				if (keyLine >= 0)
				{
					lines[keyLine] = entry;
				}
				else if (sectionEnd >= 0)
				{
					lines.Insert(sectionEnd, entry);
				}
				else
				{
					lines.Add("[" + section + "]");
					lines.Add(entry);
				}
				File.WriteAllLines(m_Path, lines.ToArray());
			}
		}

		public string GetValue(string section, string key, string defaultValue)
		{
			List<string> lines = ReadLines();
			int sectionEnd;
			int keyLine = Find(lines, section, key, out sectionEnd);
			if (keyLine < 0)
			{
				return defaultValue;
			}
			string line = lines[keyLine];
			return line.Substring(line.IndexOf('=') + 1).Trim();
		}

		private List<string> ReadLines()
		{
			if (!File.Exists(m_Path))
			{
				return new List<string>();
			}
			return new List<string>(File.ReadAllLines(m_Path));
		}

		/// <summary>
		/// The index of the key's line in the first section of that name, or -1. sectionEnd is
		/// the index after the section's last non-blank line, or -1 when there is no such section.
		/// </summary>
		private static int Find(List<string> lines, string section, string key, out int sectionEnd)
		{
			sectionEnd = -1;
			for (int i = 0; i < lines.Count; i++)
			{
				string line = lines[i].Trim();
				if (line.StartsWith("["))
				{
					if (sectionEnd >= 0)
					{
						break;
					}
					if (String.Equals(line.TrimStart('[').Split(']')[0].Trim(), section, StringComparison.OrdinalIgnoreCase))
					{
						sectionEnd = i + 1;
					}
				}
				else if (sectionEnd >= 0 && line != "")
				{
					sectionEnd = i + 1;
					int equals = line.IndexOf('=');
					if (equals >= 0 && String.Equals(line.Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
					{
						return i;
					}
				}
			}
			return -1;
		}
	}
}
