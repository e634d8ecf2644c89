/*
 * Holds one static GameObject and caches its Transform whenever it is assigned, so keepme_tr
 * follows keepme only through the setter.
 */
using UnityEngine;

namespace MMO {
	public class UMainData
	{
		public static GameObject keepme {
			set{ 
				_keepme = value;   
				_keepme_tr = _keepme.transform;
			}
			get { return _keepme; }
		}
		public static Transform keepme_tr {
			get { return _keepme_tr; }
		}
		private  static  GameObject _keepme = null;
		private  static Transform _keepme_tr;
	}
}
