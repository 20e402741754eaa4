using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using Xunit;

namespace Tests.Core
{
    public class ResourceClassTests
    {
        /// <summary>
        /// Every resource class of the five parts (a type with a static ResourceManager property)
        /// finds its manifest, and every key it declares has a value.
        /// </summary>
        [Fact]
        public void EveryResourceClassKeyResolves()
        {
            var assemblies = new[] { typeof(JalleRio.HSICfg), typeof(JalleRio.Main), typeof(TCUtil.frmMain), typeof(DraneRel.frmGPLKit) }
                .Select(t => t.Assembly);
            var missing = new List<string>();
            int classes = 0;
            foreach (Type type in assemblies.SelectMany(Loadable))
            {
                const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
                PropertyInfo manager;
                try { manager = type.GetProperty("ResourceManager", flags); }
                catch (TypeLoadException) { continue; }
                if (manager == null || manager.PropertyType != typeof(ResourceManager)) continue;
                classes++;
                foreach (PropertyInfo p in type.GetProperties(flags))
                {
                    if (p.Name == "ResourceManager" || p.Name == "Culture" || p.GetIndexParameters().Length > 0) continue;
                    if (p.GetValue(null) == null) missing.Add(type.FullName + "." + p.Name);
                }
            }
            Assert.True(classes >= 24, classes + " resource classes");
            Assert.Empty(missing);
        }

        // The WPF types of JalleRio.UI don't load under Mono; the resource classes do.
        private static IEnumerable<Type> Loadable(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }
    }
}
