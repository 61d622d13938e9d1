using System;
using System.Collections.Generic;

// Checks and converts the level/player ids that ModuleEventRouter hands to the analytics:
// an id is valid when it parses as a GUID.
public static class IdExtensions
{
	public static bool AreAllValidIds(this string[] ids)
	{
		if (ids.Length == 0)
		{
			return false;
		}
		for (int i = 0; i < ids.Length; i++)
		{
			Guid guid;
			if (!Guid.TryParse(ids[i], out guid))
			{
				return false;
			}
		}
		return true;
	}

	public static List<Guid> FromStringToListGuid(this List<string> ids)
	{
		List<Guid> list = new List<Guid>(ids.Count);
		for (int i = 0; i < ids.Count; i++)
		{
			list.Add(Guid.Parse(ids[i]));
		}
		return list;
	}
}
