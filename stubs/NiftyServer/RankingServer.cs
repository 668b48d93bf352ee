// Stand-in for the NIFTY Cloud mobile backend ranking store behind NiftyNetwork (no network here): an in-memory list of battle results; Send fails (returns false) while the network is off.
using System.Collections.Generic;
using UnityEngine;

namespace NiftyServer
{
	/// One online battle result: the outcome (e.g. "WIN", "LOSE", "DRAW") and each side's homeruns, hits and strikeouts.
	public class BattleRecord
	{
		public string Result;
		public int HomerunNum, HitNum, StruckOutNum;
		public int RivalHomerunNum, RivalHitNum, RivalStruckOutNum;
	}

	public static class RankingServer
	{
		/// Every result the server has recorded, oldest first (a test/host may read or clear it).
		public static readonly List<BattleRecord> Results = new List<BattleRecord>();

		/// Records the result; false (nothing recorded) while Application.internetReachability is NotReachable.
		public static bool Send(BattleRecord record)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable) return false;
			Results.Add(record);
			UnityHost.Note($"Ranking server recorded {record.Result} (HR {record.HomerunNum}, H {record.HitNum}, K {record.StruckOutNum} / rival HR {record.RivalHomerunNum}, H {record.RivalHitNum}, K {record.RivalStruckOutNum})");
			return true;
		}
	}
}
