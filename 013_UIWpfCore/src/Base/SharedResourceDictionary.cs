/*
 * Lets dictionaries with the same Source load only once. The first instance given a URI loads it
 * and registers itself in a static cache. Later instances with that URI merge the cached instance
 * instead of loading it again.
 */
using System.Collections.Generic;
using System.Windows;
using System;

namespace UI.WpfCore.Base;

/// <summary>
/// from https://stackoverflow.com/questions/590136/how-do-i-share-resources-between-wpf-projects
/// </summary>
public class SharedResourceDictionary : ResourceDictionary
{
    public static Dictionary<Uri, ResourceDictionary> _sharedDictionaries = new Dictionary<Uri, ResourceDictionary>();
    private Uri? _sourceUri;

    public new Uri? Source
    {
        get =>
            _sourceUri;

        set
        {
            _sourceUri = value;
            if (!_sharedDictionaries.ContainsKey(value!))
            {
                base.Source = value;
                _sharedDictionaries.Add(value!, this);
            }
            else
            {
                MergedDictionaries.Add(_sharedDictionaries[value!]);
            }
        }
    }
}
