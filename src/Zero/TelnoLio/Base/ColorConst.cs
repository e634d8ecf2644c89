/*
 * Holds rich-text color tags, hex color values and a lazily built table that maps short "#" codes
 * to a color value, a newline or the closing color tag. The color constants keep their single
 * quotes, so COLOR_START_PRE + RED + COLOR_START_END gives <color='#FF0000'>, which COLOR_END
 * closes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Zero.TelnoLio.Base
{
	public class ColorConst
	{
		public const string COLOR_START_PRE = "<color=";
		public const string COLOR_START_END = ">";
		public const string COLOR_END = "</color>";
		
		public const string WHITE = "'#FFFFFF'";
		public const string YELLOW = "'#FFFF00'";
		public const string RED = "'#FF0000'";
		public const string BLUE = "'#1E90FF'";//自己
		public const string BLUECHAT = "'#8CE3BE'";//其他玩家
		public const string GREEN = "'#00CC1D'";
		public const string PURPLE = "'#FF83FA'";
		
		public const string GREENSHALLOW = "'#52ff8b'";
		public const string REDSHALLOW = "'#ff9d93'";
		public const string BLACK = "'#000000'";
		public const string GREENDEEP = "'#6E8A7F'";
		public const string GREENGREEN = "'#61ad9a'";

		public const string GRAY = "'#696969'";
		public const string GRAYBLACK = "'#636E7F'";
		public const string BROWN = "'#8B4513'";
		
		static Dictionary<string,string> faceKeyValue;
		/// <summary>
		/// _colorStr is the format string and _srcStr fills its {0}. A color string with no
		/// placeholder comes back unchanged and the text is dropped.
		/// </summary>
		public static string FormateColor(string _srcStr,string _colorStr){
			
			return string.Format(_colorStr,_srcStr);
			
		}
		public static Dictionary<string,string> FaceKeyValue{
			
			get{
				// Several codes are prefixes of others, such as "#G" of "#GS" and "#GG", so code
				// that replaces them as plain substrings must try the longer keys first.
				if (faceKeyValue == null)
				{
					faceKeyValue = new Dictionary<string, string>();
					
					faceKeyValue.Add("#r","\n");
					faceKeyValue.Add("#GS",GREENSHALLOW);
					faceKeyValue.Add("#RS",REDSHALLOW);
					faceKeyValue.Add("#BL",BLACK);
					faceKeyValue.Add("#BC",BLUECHAT);
					faceKeyValue.Add("#GD",GREENDEEP);
					faceKeyValue.Add("#GG",GREENGREEN);
					faceKeyValue.Add("#GR",GRAY);
					faceKeyValue.Add("#GB",GRAYBLACK);
					faceKeyValue.Add("#BR",BROWN);
					faceKeyValue.Add("#W",WHITE);
					faceKeyValue.Add("#Y",YELLOW);
					faceKeyValue.Add("#G",GREEN);
					faceKeyValue.Add("#R",RED);
					faceKeyValue.Add("#B",BLUE);
					faceKeyValue.Add("#P",PURPLE);
					faceKeyValue.Add("#n",COLOR_END);
				}
				return faceKeyValue;
				
				
			}
			
		}
	}
	
	
}
