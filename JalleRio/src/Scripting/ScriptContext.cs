/*
 * Declares ConsoleKey, an enum with eight members, and MethodHiddenAttribute, a marker attribute
 * with no members that may appear once on a method, property or field and is inherited by
 * overrides.
 */
using System;
using System.Xml.Serialization;

using JalleRio.Retrieval.Data.Models;
using JalleRio.Retrieval.Data;
using JalleRio.Retrieval;
using JalleRio.Settings;

using IronPython.Hosting;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Word;
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;

namespace JalleRio.Scripting
{
    public enum ConsoleKey { Settings, POConnection, LastP, LastB, Select, Data, View, Utility}
    
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class MethodHiddenAttribute : Attribute { }
}
