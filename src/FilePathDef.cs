using UnityEngine;

public static class FilePathDef
{
    /// <summary>
    /// Folder of the downloaded ad zips and their unzipped folders, ending in "/". Read each time,
    /// so it follows Application.persistentDataPath.
    /// </summary>
    public static string m_pagePath
    {
        get { return Application.persistentDataPath + "/AdPage/"; }
    }
}
