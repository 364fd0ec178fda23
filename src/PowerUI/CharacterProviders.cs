using System.Collections.Generic;
  
namespace PowerUI{
	/// <summary>
	/// A registry of character providers, kept sorted by MinimumID.
	/// </summary>
	public static class CharacterProviders{
		
		private static bool Started;
		
		/// <summary>A prioritised list of character providers to query.</summary>
		public static List<CharacterProvider> Providers;
		
		
		/// <summary>
		/// Sets up the default character providers. Only runs once.
		/// </summary>
		public static void Setup(){
			
			// The Started flag makes Setup run once. Add can still be called directly at any time.
			if(Started){
				return;
			}
			
			Started=true;
			
			Add(new CharacterProvider(169,174));
			
			// Add the main unicode chunk
			Add(new CharacterProvider(8252,12953));
			
			// The emoji set
			Add(new CharacterProvider(126980,128704));
			
			// You could have other providers here too - e.g. a Chinese, Hindi or Japanese set!
			
		}
		
		/// <summary>Add a new character provider.</summary>
		public static void Add(CharacterProvider provider){
			
			if(Providers==null){
				Providers=new List<CharacterProvider>(1);
				Providers.Add(provider);
			}else{
				// Insert it into its sorted spot:
				int index = InsertIndex(provider);
				
				Providers.Insert(index,provider);
			}
			
		}
		
		public static int InsertIndex(CharacterProvider provider){
			
			int min=provider.MinimumID;
			
			int length=Providers.Count;
			
			for(int i=0;i<length;i++){
				// Keeps the list ascending by MinimumID. A provider whose minimum equals an
				// existing one goes in front of it, so the newer one is found first.
				if(Providers[i].MinimumID>=min){
					// Insert it here!
					return i;
				}
			}
			
			// Insert at the end:
			return length;
		}
		
		/// <summary>Finds the index of the provider to use for the given char code.</summary>
		public static int SearchFor(int code){
			
			if(Providers==null){
				return -1;
			}
			
			int length=Providers.Count;
			
			// Find the provider(s) which are responsible for it:
			for(int i=0;i<length;i++){
				CharacterProvider provider = Providers[i];
				
				if(code>=provider.MinimumID && code<=provider.MaximumID){
					// Found a provider which may be in charge!
					return i;
				}
				
			}
			
			// Didn't find anything!
			return -1;
		}
		
		/// <summary>Finds the provider to use for the given char code.</summary>
		public static CharacterProvider FindFor(int code){
			
			if(Providers==null){
				return null;
			}
			
			// Get the index:
			int index=SearchFor(code);
			
			if(index==-1){
				// Nothing found!
				return null;
			}
			
			// Get the result now:
			CharacterProvider result = Providers[index];
			
			if(result.MaximumID >= code){
				// This one is definitely in charge!
				return result;
			}
			
			// Nothing found!
			return null;
		}

		/// <summary>Attempts to find the given dynamic character.</summary>
		public static void Find(DynamicCharacter character){
			
			int unicode=character.Charcode;
			
			CharacterProvider provider = FindFor(unicode);
			
			// Codes outside every range are skipped silently.
			if(provider == null){
				return;
			}
			
			// Ask it to find the character:
			provider.Find(character);
		}
		
	}
	
}
