/*
 * Emits script text that builds, shows and reads back a form on the disp display object. Generate
 * resets the display, writes each tab's containers through GenPane and GenContainer, adds the
 * buttons and calls show. It then assigns each named field's value to a script variable of the
 * same name through getfieldvalue. Each container becomes a numbered container<n> variable that
 * GenField or GenBrowser fills, after which it is positioned and added with addcntrl.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JalleRio.Scripting.Design;
using JalleRio.Scripting.Display;

namespace JalleRio.Scripting.Generation
{
    public static class FormGenerator
    {
        static readonly string newLine = Environment.NewLine;
        static readonly string dispobj = "disp";
        static readonly string contobjbase = "container";

        public static string Generate(DisplayForm form)
        {
            return Generate(form.Descriptor);
        }

        public static string Generate(FormDescriptor descriptor)
        {
            var code = "#Display a Form" + newLine;

            code += dispobj + ".reset()" + newLine;
            // contidx is passed by value, so GenPane's increments do not come back here and each
            // tab numbers its containers from container1 again. Each variable is added before its
            // name is reused.
            int contidx = 0;
            foreach (var tab in descriptor.Tabs)
            {
                code += GenPane(tab, contidx);
            }
            foreach (var btn in descriptor.Buttons)
            {
                // Double quotes in button text become single quotes, and the change is kept on the
                // descriptor.
                btn.text = btn.text.Replace("\"", "'");
                code += dispobj + ".addbtn(" + btn.index + ", " + GenHelpers.AddQuotes(btn.text) + ")" + newLine;
            }
            code += dispobj + ".show()" + newLine;

            var outputs = GetOutputs(descriptor);
            foreach (var o in outputs)
            {
                // The variable name is the field name with its quotes removed; for example, field
                // qty gives qty = disp.getfieldvalue("qty").
                code += GenHelpers.StripAllQuotes(o) + " = " + dispobj + ".getfieldvalue(" + GenHelpers.AddQuotes(o) + ")" + newLine;
            }

            return code;
        }

        /// <summary>
        /// Collects the names of field containers that have a non-empty name, in tab then container
        /// order. Duplicates are kept, and browser containers are never included.
        /// </summary>
        public static List<string> GetOutputs(FormDescriptor descriptor)
        {
            var output = new List<string>();
            foreach (var pane in descriptor.Tabs)
            {
                foreach (var cont in pane.Containers)
                {
                    var field = cont as FieldContainer;
                    if (field != null && !String.IsNullOrEmpty(field.name))
                    {
                        output.Add(field.name);
                    }
                }
            }
            return output;
        }

        public static string GenPane(FormPane pane, int contidx)
        {
            var code = "";
            foreach (var cont in pane.Containers)
            {
                // Incremented before use, so numbering starts at 1.
                contidx++;
                code += GenContainer(cont, contidx);
            }
                
            return code;
        }

        public static string GenContainer(BaseContainer dec, int contidx)
        {
            var contobj = contobjbase + contidx;
            var code = "";
            // Only Field and Browser containers are supported; any other type throws.
            switch (dec.Type)
            {
                case ContainerType.Field:
                    code += GenField((FieldContainer)dec, contobj);
                    break;
                case ContainerType.Browser:
                    code += GenBrowser((BrowserContainer)dec, contobj);
                    break;
                default:
                    throw new NotImplementedException("Code generation for this container type has not been implemented.");
            }

            // Layout values are written after the control is created and before it is added.
            code += contobj + ".column = " + dec.column + newLine;
            code += contobj + ".row = " + dec.row + newLine;
            code += contobj + ".width = " + dec.width + newLine;
            code += contobj + ".height = " + dec.height + newLine;
            code += dispobj + ".addcntrl(" + contobj + ")" + newLine;

            return code;
        }

        public static string GenBrowser(BrowserContainer bc, string contobj)
        {
            var code = contobj + " = " + dispobj + ".newbrowser()" + newLine;
            // A non-empty url takes precedence. Otherwise html is used, and it is quoted even when
            // empty.
            if (!String.IsNullOrEmpty(bc.url))
            {
                code += contobj + ".url = " + GenHelpers.AddQuotes(bc.url, true);
            }
            else
            {
                code += contobj + ".html = " + GenHelpers.AddQuotes(bc.html, true);
            }

            code += newLine;
            return code;
        }

        public static string GenField(FieldContainer fc, string contobj)
        {
            string code;
            switch (fc.Fieldtype)
            {
                case DEFieldType.TextBox:
                    code = contobj + " = " + dispobj + ".newtextbox()" + newLine;
                    break;
                default:
                    throw new NotImplementedException("Field type script gen not implemented!");
            }

            // text and value are objects, so a text that is not a string is skipped here even when
            // it is set.
            if (!String.IsNullOrEmpty(fc.text as string))
            {
                code += contobj + ".text = " + GenHelpers.AddQuotes(fc.text.ToString()) + newLine;
            }
            if (!String.IsNullOrEmpty(fc.name))
            {
                code += contobj + ".name = " + GenHelpers.AddQuotes(fc.name.ToString()) + newLine;
            }
            // A non-empty string value is triple-quoted. An empty string, null, or any other value
            // that is not enumerable writes no value line.
            if (!String.IsNullOrEmpty(fc.value as string))
            {
                code += contobj + ".value = " + GenHelpers.AddQuotes(fc.value.ToString(), true) + newLine;
            }
            else if (!(fc.value is String) && fc.value is IEnumerable)
            {
                // Other enumerables become a list literal: strings are triple-quoted, nulls become
                // None, and anything else uses its ToString. Example: a, null and 3 give ["""a""",
                // None, 3].
                var valueList = "[";
                foreach (var item in (IEnumerable)fc.value)
                {
                    if (item != null)
                    {
                        valueList += (item is string ? GenHelpers.AddQuotes((string)item, true) : item.ToString()) + ", ";
                    }
                    else
                    {
                        valueList += "None, ";
                    }
                }
                // Removes the trailing comma and space. An empty sequence leaves just [, which
                // then becomes [].
                if (valueList.Length > 1)
                {
                    valueList = valueList.Remove(valueList.Length - 2);
                }
                valueList += "]";
                code += contobj + ".value = " + valueList + newLine;
            }

            return code;
        }
    }
}
