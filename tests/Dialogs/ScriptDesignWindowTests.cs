using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using System.Xml.Linq;
using JalleRio.Scripting.Design.Models;
using Xunit;

namespace Tests.Dialogs
{
    /// <summary>
    /// Scripting: the design windows' XAML (WPF does not run here) read against the built models.
    /// </summary>
    public class ScriptDesignWindowTests
    {
        static readonly string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../JalleRio.UI/src/Scripting/Design/");

        /// <summary>The type that "{Binding A.B, ...}" reaches from the model type, or null.</summary>
        static Type Bound(Type model, string binding) =>
            Regex.Match(binding ?? "", @"^\{Binding ([\w.]+)").Groups[1].Value.Split('.').Aggregate(model, (t, p) => t?.GetProperty(p)?.PropertyType);

        [Fact]
        public void ExecuteBoxConsoleAndEditorButtonsAreBoundToTheModels()
        {
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            var manager = XDocument.Load(dir + "DesignManagerWindow.xaml").Descendants().Where(e => e.Attribute(x + "Name") != null).ToDictionary(e => (string)e.Attribute(x + "Name"));
            Assert.Equal(typeof(string), Bound(typeof(DesignManagerModel), (string)manager["executeBox"].Attribute("Text")));
            Assert.NotNull(Bound(typeof(DesignManagerModel), (string)manager["executeBox"].Attribute("ItemsSource")));
            Assert.Equal(typeof(string), Bound(typeof(DesignManagerModel), (string)manager["consoleOutput"].Attribute("Text")));

            // One button per command of the editor model; what else they bind names its properties.
            var buttons = XDocument.Load(dir + "Controls/DesignEditor.xaml").Descendants().Where(e => e.Name.LocalName == "Button").ToList();
            Assert.Equal(typeof(DesignEditorModel).GetProperties().Where(p => p.PropertyType == typeof(ICommand)).Select(p => "{Binding " + p.Name + "}").OrderBy(c => c),
                buttons.Select(b => (string)b.Attribute("Command")).OrderBy(c => c));
            Assert.Equal("{Binding LockTooltip}", (string)buttons.Single(b => (string)b.Attribute("Command") == "{Binding OnLock}").Attribute("Content"));
            Assert.All(buttons.Attributes().Where(a => a.Value.StartsWith("{Binding")), a => Assert.NotNull(Bound(typeof(DesignEditorModel), a.Value)));
        }
    }
}
