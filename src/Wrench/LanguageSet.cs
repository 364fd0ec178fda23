/*
 * Holds one language's string values parsed from markup content, plus named sub-sets kept in
 * ExtraGroups. GetValue splits a dotted code at its last dot: the front names a group, found in
 * ExtraGroups, handed to OnGroupResolve or fetched through Loader, and the rest is looked up in
 * that group. Codes without a group fall back to the inherited map.
 */
using System.Collections.Generic;
using System;
using Wrench.Util;

namespace Wrench {

    public class LanguageSet : VariableSet 
    {

		/// <summary>
		/// The _name of the language
		/// </summary>
		public string Name;

		/// <summary>
		/// The _code (abbreviation) of the language
		/// </summary>
		public string Code;

		public string Group;

        public bool GoesLeftwards;

        public LanguageLoader Loader;

        /// <summary>
        /// When set, handles every group name not yet in ExtraGroups instead of Loader.
        /// </summary>
        public GroupResolve OnGroupResolve;

        public Dictionary<string, LanguageSet> ExtraGroups;

        public LanguageSet()
        {
            
        }

        public LanguageSet(string content, LanguageLoader loader) : this(content, string.Empty)
        {
            Loader = loader;
        }

		public LanguageSet  (string content) : this(content, string.Empty)
		{
			
		}
		
		public LanguageSet(string content, string group)
		{
			// An empty group name leaves Group null.
			if (group != string.Empty) Group = group;
			SetContent(content);
		}

		public void SetContent(string content)
		{
			if (content == null) return;

		    var lex = new MLLexer(content);
            // The LanguageElement constructor is given this set and the lexer; the element itself
            // is not kept.
            new LanguageElement(this, lex);
		}

        public bool ContainsGroup(string group)
		{
			if (ExtraGroups == null) return false;
		    return ExtraGroups.ContainsKey(group);
		}

		/// <summary>
		/// Fetches the group for this language's Code; a found group is named and added, so later
		/// lookups skip loading.
		/// </summary>
		public LanguageSet LoadGroup(string groupName)
		{
			if(Loader == null)
				return null;
			LanguageSet group = Loader.GetGroup(groupName, Code);
			if(group!=null)
			{
				group.Group = groupName;
				AddGroup(group);
			}
			return group;
        }

		public LanguageSet AddGroup(string content)
		{
			return AddGroup(content, (string) null);
		}

		public LanguageSet AddGroup(string content, string group)
		{
			var groupSet = new LanguageSet (content, group);
		    groupSet.Loader = Loader;
			AddGroup (groupSet);
			return groupSet;
		}

        public void AddGroup(LanguageSet group)
        {
            if (group == null) return;
            if (ExtraGroups == null) ExtraGroups = new Dictionary<string, LanguageSet>();
            var name = group.Group;
            if (name == null) name = string.Empty;
            // A group with an existing name replaces the old one; null names share the empty key.
            ExtraGroups[name] = group;
        }

        public void RemoveGroup(string group)
        {
            if (ExtraGroups == null) return;
            // With a single group left, the dictionary is dropped whatever name is given.
            if (ExtraGroups.Count == 1)
            {
                ExtraGroups = null;
                return;
            }
            ExtraGroups.Remove(group);
        }

        /// <summary>
        /// Example: "menu.file.open" gives group "menu.file" and key "open", looked up in that
        /// group.
        /// </summary>
        public override string GetValue(string code)
        {

            if (ExtraGroups != null)
            {
                var index = code.LastIndexOf('.');
                if (index != -1)
                {
                    var groupName = code.Substring(0, index);

                    LanguageSet group;
                    if (!ExtraGroups.TryGetValue(groupName, out group))
                    {

                        // Gets every dot-separated part plus the full code; its answer is returned
                        // directly and Loader is not tried.
                        if (OnGroupResolve != null)
                        {
                            var parts = code.Split('.');
                            return OnGroupResolve(parts, code);
                        }

                        group = LoadGroup(groupName);

                        if (group == null)
                        {
                            // No group found: the full dotted code is looked up in this set's own
                            // map.
                            return base.GetValue(code);
                        }


                    }

                    return group.GetValue(code.Substring(groupName.Length + 1));
                }
            }

            return base.GetValue(code);
        }
    }
}
