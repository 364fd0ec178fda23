namespace PowerUI{
	/// <summary>
	/// A character provider loads images for a range of Unicode characters (for example emoji)
	/// which the device cannot render itself. Each character is loaded as a small image on demand.
	/// </summary>

	public class CharacterProvider{
		
		public int MinimumID;
		public int MaximumID;
		/// <summary>The absolute pathname. Shouldn't end in a / or a \</summary>
		public string Path="resources://Characters";
		
		/// <summary>
		/// Both bounds are inclusive and given as decimal code points.
		/// </summary>
		public CharacterProvider(int minimum,int maximum){
			// Set the codespace range this provider is responsible for:
			MinimumID=minimum;
			MaximumID=maximum;
		}
		
		public void Find(DynamicCharacter character){
			
			int unicode=character.Charcode;
			
			// Which file then?
			string pathname=GetPath(unicode);
			
			// An overriding GetPath can return null or empty to skip loading a character.
			if(string.IsNullOrEmpty(pathname)){
				// Nothing to load.
				return;
			}
			
			// Get the image package at this path:
			new ImagePackage(pathname,string.Empty){
				// The character rides along in ExtraData so the shared ImageReady knows which one
				// to upgrade.
				ExtraData=character
			}.Get(ImageReady);
			
		}
		
		public void ImageReady(ImagePackage package){
			
			// Failed loads are ignored and the character stays unresolved.
			if(package.Ok){
				// Upgrade the character, letting it know it's been found and now holds an image:
				DynamicCharacter character=package.ExtraData as DynamicCharacter;
				
				if(character!=null){
					character.Found(package);
				}
			}
			
		}
		
		/// <summary>Gets the path of the image for the given character.</summary>
		public virtual string GetPath(int charcode){
			return Path+"/"+charcode.ToString("x2")+".png";
		}
		
	}
	
}
