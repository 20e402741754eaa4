/*
 * Provides script commands that read a text file whole or as a list of lines and write a string or
 * a list of lines, reporting problems through WriteError or WriteConsole and returning null
 * instead of throwing. readlines builds on readall, and writelines joins its items and hands the
 * text to write.
 */
using System;
using System.IO;
using System.Text;

namespace JalleRio.Scripting.Commands
{
    public class TextFileHandler : CommandBase
    {
        public TextFileHandler(DEState state) : base(state)
        {
        }

        public string readall(string filepath)
        {
            // Null, empty or nonexistent paths write an error and return null.
            if (!String.IsNullOrEmpty(filepath) && File.Exists(filepath))
            {
                WriteConsole("Read file: " + filepath);
                try
                {
                    return File.ReadAllText(filepath);
                }
                catch (Exception er)
                {
                    WriteError("File read error: " + er.Message);
                }
            }
            WriteError("File not found: " + filepath);
            return null;
        }

        public IronPython.Runtime.PythonList readlines(string filepath)
        {
            string text = readall(filepath);
            if (text != null)
            {
                // CRLF and lone LF are both turned into CR before splitting, so "a\r\nb\nc" gives
                // "a","b","c"; text ending in a newline yields a final empty string.
                text = text.Replace("\r\n", "\r").Replace("\n", "\r");
                IronPython.Runtime.PythonList list = new IronPython.Runtime.PythonList();
                text.Split('\r').ForEach(x => list.Add(x));
                return list;
            }
            else
            {
                return null;
            }
        }

        public void write(string filepath, string contents, bool append)
        {
            // An empty contents string writes nothing, so an existing file is neither truncated
            // nor created; with append false a non-empty write replaces the file.
            if (!String.IsNullOrEmpty(filepath) && !String.IsNullOrEmpty(contents))
            {
                try
                {
                    using (StreamWriter writer = new StreamWriter(filepath, append))
                    {
                        WriteConsole("Wrote file: " + filepath);
                        writer.Write(contents);
                    }
                }
                catch (Exception er)
                {
                    WriteError("File write error: " + er.Message);
                }
            }
        }

        public void writelines(string filepath, IronPython.Runtime.PythonList contents, bool append)
        {
            if (!String.IsNullOrEmpty(filepath) && contents != null)
            {
                string newline = System.Environment.NewLine;

                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                // Null items are skipped and every other item is followed by Environment.NewLine,
                // so the output ends with a newline; an empty list or one holding only nulls
                // leaves the file untouched.
                foreach (dynamic line in contents)
                {
                    if (line != null)
                    {
                        builder.Append(line.ToString() + newline);
                    }
                }

                write(filepath, builder.ToString(), append);
            }
        }
    }
}
