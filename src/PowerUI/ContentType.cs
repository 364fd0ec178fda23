using System.Collections.Generic;
using UnityEngine;

namespace PowerUI{
	/// <summary>
	/// Helpers for content types, given as file extensions.
	/// </summary>
	
	public static class ContentType{
		
		private static Dictionary<string,int> eg;
		
		public static bool IsVideo(string type){
			
			// Matching is case-sensitive and expects no leading dot: "mp4" is video, ".mp4" and
			// "MP4" are not.
			switch(type){
				// Video:
				case "mov":
				case "mpg":
				case "mpeg":
				case "mp4":
				case "avi":
				case "asf":
				case "ogg":
				case "ogv":
					return true;
			}
			
			return false;
			
		}
		
	}

}
