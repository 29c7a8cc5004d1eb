/*
 * Holds a recruit's first name, nickname and last name, fixed at construction. ToString and
 * FullName give First "Nick" Last with the nickname quoted, and NoNickname gives First Last.
 */
using UnityEngine;

namespace Heist {
	public class RecruitName {

		public RecruitName(string first, string nickname, string last){
			FirstName = first;
			Nickname = nickname;
			LastName = last;
		}

		public string FirstName { get; private set;}
		public string Nickname { get; private set;}
		public string LastName { get; private set;}
		public string FullName { get { return ToString(); } }
		public string NoNickname { get { return string.Format("{0} {1}", FirstName, LastName); } }

		public override string ToString() {
			return string.Format("{0} \"{1}\" {2}", FirstName, Nickname, LastName);
		}
	}
}
