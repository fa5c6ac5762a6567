/*
 * Attribute that records a binary file path on a class; a class may carry several of them, and
 * subclasses don't inherit them.
 */
using System;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
public class ObjectToBinaryExportAttr : Attribute, IOjbectToBinaryExportAttr
{
    public string binaryFilePath;


    public ObjectToBinaryExportAttr(string binaryFilePath)
    {
        this.binaryFilePath = binaryFilePath;
    }
}
