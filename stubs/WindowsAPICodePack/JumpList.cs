// Stands in for the Windows API Code Pack taskbar jump list (Microsoft.WindowsAPICodePack.Taskbar
// and .Shell). The jump list is a Windows 7+ taskbar feature that this build has no taskbar for:
// the links and categories are kept as given, and Refresh shows nothing anywhere.
using System.Collections.Generic;
using Microsoft.WindowsAPICodePack.Shell;

namespace Microsoft.WindowsAPICodePack.Shell
{
    /// <summary>
    /// An icon inside a file (exe, dll or ico), by path and resource id.
    /// </summary>
    public struct IconReference
    {
        public IconReference(string refPath, int resourceId)
        {
            ReferencePath = refPath;
            ResourceId = resourceId;
        }

        public string ReferencePath { get; set; }
        public int ResourceId { get; set; }
    }
}

namespace Microsoft.WindowsAPICodePack.Taskbar
{
    /// <summary>
    /// A jump list entry that starts a program with arguments.
    /// </summary>
    public class JumpListLink
    {
        public JumpListLink(string pathValue, string titleValue)
        {
            Path = pathValue;
            Title = titleValue;
        }

        public string Path { get; set; }
        public string Title { get; set; }
        public string Arguments { get; set; }
        public IconReference IconReference { get; set; }
    }

    /// <summary>
    /// A named group of entries in the jump list.
    /// </summary>
    public class JumpListCustomCategory
    {
        private readonly List<JumpListLink> items = new List<JumpListLink>();

        public JumpListCustomCategory(string categoryName)
        {
            Name = categoryName;
        }

        public string Name { get; set; }

        public void AddJumpListItems(params JumpListLink[] items)
        {
            this.items.AddRange(items);
        }
    }

    public class JumpList
    {
        private readonly List<JumpListCustomCategory> customCategories = new List<JumpListCustomCategory>();

        private JumpList()
        {
        }

        public static JumpList CreateJumpList()
        {
            return new JumpList();
        }

        public void AddCustomCategories(params JumpListCustomCategory[] customCategories)
        {
            this.customCategories.AddRange(customCategories);
        }

        /// <summary>
        /// Pushes the categories to the taskbar; there is no taskbar here.
        /// </summary>
        public void Refresh()
        {
        }
    }
}
