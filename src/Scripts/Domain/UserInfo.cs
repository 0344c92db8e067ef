/*
 * Player profile: nickname, level progress, money, power-ups, region, badges and account flags.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Assets.Scripts.Domain
{
	[Serializable]
	public class UserInfo
	{
		public string NickName { get; set; }
		public float LevelExpTotal { get; set; }
		public float LevelExpCurrent { get; set; }
		public int Level { get; set; }
		public string AvatarUrl { get; set; }
		public int Soft { get; set; }
		public int Hard { get; set; }
		/// <summary>
		/// Json.NET throws when deserializing a profile whose PlayerId is missing or null.
		/// </summary>
		[JsonProperty(Required = Required.Always)]
		public string PlayerId { get; set; }
		public Dictionary<PowerUp, int> PowerUps { get; set; }
		public string Region { get; set; }
		public List<BadgeInfo> Badges { get; set; }
		public bool LogEnabled { get; set; }
		public bool Tester { get; set; }
		public bool Purchaser { get; set; }
		public string CheaterStatus { get; set; }

		/// <summary>
		/// Case-sensitive match on Guest anywhere in the name. A null NickName throws here, while
		/// ToString prints it as empty.
		/// </summary>
		public bool IsGuest => NickName.Contains("Guest");

		public override string ToString()
		{
			return string.Format("Player '{0}' Level = {1}, Exp {2} / {3} Money(S:{4}, H:{5}), PID = {6}", NickName ?? string.Empty, Level, LevelExpCurrent, LevelExpTotal, Soft, Hard, PlayerId);
		}
	}
}
