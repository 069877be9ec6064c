/*
 * Holds a WWW request together with its asset name and loader type.
 */
using UnityEngine;

public class WwwData
{
    public string assetName;
    public WwwLoaderTypeEnum loaderTypeEnum;
    public WWW www;
    
    public WwwData(string name, WwwLoaderTypeEnum loaderTypeEnum, WWW www)
    {
        this.assetName = name;
        this.loaderTypeEnum = loaderTypeEnum;
        this.www = www;
    }
}
