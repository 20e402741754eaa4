/*
 * Keeps two lists of taskbar jump list links, frequent items and tasks, and saves them in the
 * application settings as string collections. On an OS version below 6.1 the disable flag is set
 * and every public method returns without acting. Otherwise the constructor rebuilds both lists
 * from the settings through initJumpListLink. The add methods route through additem and
 * addListItem, which put each new link at the front and drop older links with the same title.
 * Refresh writes the capped lists to the settings and pushes them to the taskbar. Items added or
 * cleared appear only after Refresh.
 */
using System;
using System.Collections.Generic;
using Microsoft.WindowsAPICodePack.Taskbar;
using Microsoft.WindowsAPICodePack.Shell;
using System.Collections.Specialized;
using System.IO;

namespace JalleRio
{
    public class JumpListSetup
    {
        /// <summary>
        /// Set when the OS version is below 6.1; in that case the jump list and both link lists
        /// stay null.
        /// </summary>
        private bool disable = false;
        
        /// <summary>
        /// The temp cap limits both loading and Refresh; the perm cap is applied only in Refresh.
        /// </summary>
        private int maxNumberOfTempItems = 8;
        private int maxNumberOfPermItems = 2;

        private string permTitle = "Tasks";
        private string tempTitle = "Frequent Items";

        /// <summary>
        /// Used by additem when an item's own icon file does not exist.
        /// </summary>
        private string defaultIconPath = string.Empty;
        private int defaultIconResourceID = 0;

        private JumpList jumplist = null;
        /// <summary>
        /// Both lists hold the newest link at index 0, so truncating to a cap keeps the most recent
        /// items.
        /// </summary>
        private List<JumpListLink> tempLinkList = null;
        private List<JumpListLink> permLinkList = null;

        /// <summary>
        /// this() runs first, so saved temp items are loaded with the default cap of 8 and no
        /// default icon, before these assignments take effect.
        /// </summary>
        public JumpListSetup(string defaultIconPath, int defaultIconResourceID =0, int maxnumberoftempitems = 8):this() 
        {
            this.defaultIconPath = defaultIconPath;
            this.defaultIconResourceID = defaultIconResourceID;
            this.maxNumberOfTempItems = maxnumberoftempitems;            
        }

        public JumpListSetup() 
        {
            Version osVersion = System.Environment.OSVersion.Version;
            // Accepts a major version above 6, or 6 with a minor version of 1 or more.
            if (osVersion.Major > 6 || (osVersion.Major == 6 && osVersion.Minor >= 1))
            {
                this.jumplist = JumpList.CreateJumpList();
                this.tempLinkList = new List<JumpListLink>();
                this.permLinkList = new List<JumpListLink>();

                // Replaces missing settings with empty collections so Count and indexing below
                // cannot meet null.
                if (JalleRio.Properties.Settings.Default.JumpListTemp == null) 
                {
                    JalleRio.Properties.Settings.Default.JumpListTemp = new StringCollection();
                }
                if (JalleRio.Properties.Settings.Default.JumpListPerm == null)
                {
                    JalleRio.Properties.Settings.Default.JumpListPerm = new StringCollection();
                }
                
                StringCollection tempcoll = JalleRio.Properties.Settings.Default.JumpListTemp;
                StringCollection permcoll = JalleRio.Properties.Settings.Default.JumpListPerm;

                if (tempcoll.Count > 0) 
                {
                    // Takes the first min(cap, count) saved entries. They are read last to first and
                    // each is inserted at index 0, so loading keeps the stored order.
                    int maxinit = this.maxNumberOfTempItems >= tempcoll.Count ? tempcoll.Count:this.maxNumberOfTempItems;
                    for (int i = maxinit - 1; i >= 0; i--) 
                    {
                        string linkstr = tempcoll[i];
                        this.initJumpListLink(linkstr, false);
                    }
                }
                if (permcoll.Count > 0) 
                {
                    // Saved tasks are loaded without a cap; Refresh keeps only the first
                    // maxNumberOfPermItems.
                    for (int i = permcoll.Count - 1; i >= 0; i--) 
                    {
                        this.initJumpListLink(permcoll[i], true);
                    }
                }                
            }
            else 
            {
                this.disable = true;
            }
        }

        /// <summary>
        /// Rebuilds both categories from the in-memory lists, writes the same links back to the
        /// settings, saves them, then refreshes the taskbar list.
        /// </summary>
        public void Refresh() 
        {
            if (this.disable) 
            {
                return;            
            }

            StringCollection newtmpcoll = new StringCollection();
            StringCollection newpermcoll = new StringCollection();

            JumpListCustomCategory permItemCat = new JumpListCustomCategory("perm");
            JumpListCustomCategory tempItemCat = new JumpListCustomCategory("temp");

            tempItemCat.Name = this.tempTitle;
            permItemCat.Name = this.permTitle;

            // This is min(cap, count): with a cap of 8 and 11 links, the 8 newest are shown and
            // stored, and the 3 oldest drop out of the settings.
            int maxinit = this.maxNumberOfTempItems >= this.tempLinkList.Count ? this.tempLinkList.Count : this.maxNumberOfTempItems;

            for (int i = 0; i < maxinit;i++ )
            {
                JumpListLink link = this.tempLinkList[i];
                tempItemCat.AddJumpListItems(link);
                // Stored form is "path","title","args","iconPath","resourceId"; the quotes keep a
                // comma inside a field from splitting it when initJumpListLink reads it back.
                string linkstr = "\"" + link.Path + "\",\"" + link.Title + "\",\"" + link.Arguments + "\",\"" + link.IconReference.ReferencePath + "\",\"" + link.IconReference.ResourceId + "\"";
                newtmpcoll.Add(linkstr);
            }
            // The settings collection is replaced, not appended to, so it mirrors exactly what was
            // shown.
            JalleRio.Properties.Settings.Default.JumpListTemp = newtmpcoll;

            int maxperm = this.maxNumberOfPermItems >= this.permLinkList.Count ? this.permLinkList.Count : this.maxNumberOfPermItems;
            for (int i = 0; i < maxperm; i++) 
            {
                JumpListLink jllink = this.permLinkList[i];

                permItemCat.AddJumpListItems(jllink);

                string linkstr = "\"" + jllink.Path + "\",\"" + jllink.Title + "\",\"" + jllink.Arguments + "\",\"" + jllink.IconReference.ReferencePath + "\",\"" + jllink.IconReference.ResourceId + "\"";                
                newpermcoll.Add(linkstr);
            }
            JalleRio.Properties.Settings.Default.JumpListPerm = newpermcoll;

            // A failed save is ignored; the taskbar is still updated from the in-memory lists.
            try
            {
                JalleRio.Properties.Settings.Default.Save();
            }
            catch (Exception) { }

            this.jumplist.AddCustomCategories(tempItemCat);
            this.jumplist.AddCustomCategories(permItemCat);
            try
            {
                this.jumplist.Refresh();
            }
            catch (Exception)
            {
            }           
        }

        /// <summary>
        /// Clears only the in-memory lists; the settings and the taskbar keep the old items until
        /// the next Refresh.
        /// </summary>
        public void Clear()
        {
            if (this.disable)
            {
                return;
            }

            this.tempLinkList.Clear();
            this.permLinkList.Clear();
        }

        public void addTempItem(string path, string title, string args, string iconpath, int resourceID) 
        {
            if (this.disable)
            {
                return;
            }

            this.additem(path, title, args, iconpath, resourceID, false);
        }

        /// <summary>
        /// Passes an empty icon path, so the default icon is used if its file exists.
        /// </summary>
        public void addTempItem(string path, string title, string args) 
        {
            if (this.disable)
            {
                return;
            }
            this.additem(path, title, args, string.Empty, 0, false);
        }

        public void addPermItem(string path, string title, string args, string iconpath, int resourceID)
        {
            if (this.disable)
            {
                return;
            }
            this.additem(path, title, args, iconpath, resourceID, true);
        }

        public void addPermItem(string path, string title, string args)
        {
            if (this.disable)
            {
                return;
            }

            this.additem(path, title, args, string.Empty, 0, true);
        }

        /// <summary>
        /// Picks the icon in order: the given icon file if it exists, then the default icon file if
        /// it exists, otherwise none.
        /// </summary>
        private void additem(string path, string title, string args, string iconpath, int resourceID, bool isPerm)
        {
            List<JumpListLink> plinklist = (isPerm) ? this.permLinkList : this.tempLinkList;

            JumpListLink link = new JumpListLink(path, title);
            link.Arguments = args;
            try
            {
                if (iconpath.Length > 0 && File.Exists(iconpath))
                {
                    link.IconReference = new IconReference(iconpath, resourceID);                    
                }
                else if (this.defaultIconPath.Length > 0 && File.Exists(this.defaultIconPath))
                {
                    link.IconReference = new IconReference(this.defaultIconPath, this.defaultIconResourceID);                    
                }                
            }
            catch(Exception){}

            
            this.addListItem(link, plinklist);
        }

        /// <summary>
        /// Title is the identity: links with the same title are removed before the new one goes to
        /// the front. The loop runs backwards so removals do not shift unvisited indexes. Example:
        /// [X, Y] plus a new Y gives [Y, X].
        /// </summary>
        private void addListItem(JumpListLink link,List<JumpListLink> linkList)
        {
            if (this.disable) 
            {
                return;
            }

            //先在现有的列表中查找相同Title的项目，并删除
            for (int i = linkList.Count - 1; i > -1;i-- )
            {
                JumpListLink existlink = linkList[i];
                if (existlink.Title == link.Title)
                {
                    linkList.Remove(existlink);
                }
            }

            //然后将新项目添加到列表首项
            linkList.Insert(0, link);
        }    

        /// <summary>
        /// Parses one stored entry back into a link. Because addListItem keeps one link per title,
        /// duplicates resolve during loading. Stored [A, B, A'] with equal titles for A and A' is
        /// read A', B, A and ends as [A, B].
        /// </summary>
        private void initJumpListLink(string initStr, bool isPerm)
        {
            List<JumpListLink> linklist = (isPerm) ? this.permLinkList : this.tempLinkList;

            string[] speeds = DRANERELStrings.Split(initStr, ",", "\"",false);

            JumpListLink link = null;
            // An entry with fewer than three fields yields no link and is dropped.
            if (speeds.Length >= 3)
            {
                string path = speeds[0];
                string title = speeds[1];
                string args = speeds[2];

                link = new JumpListLink(path, title);
                link.Arguments = args;
            }

            // The icon needs both the path and resource fields and a non-empty path; an unparsable
            // resource id stays 0.
            if (speeds.Length >= 5 && link!=null && speeds[3]!="")
            {
                int rId = 0;
                int.TryParse(speeds[4], out rId);
                link.IconReference = new IconReference(speeds[3], rId);
            } 

            if(link!=null)
            {
                this.addListItem(link, linklist);
            }     
        }
    }
}
