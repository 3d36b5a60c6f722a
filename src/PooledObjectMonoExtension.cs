/*
 * Two small helpers: a component that stores a string key on a GameObject, and a Combine that
 * folds any number of path segments through System.IO.Path.Combine.
 */
using UnityEngine;

public class PooledObjectMonoExtension: MonoBehaviour
{
    [SerializeField]
    public string objectKey;

    public void SetKey(string key){
        objectKey = key;
    }

    public string GetKey(){
        return objectKey;
    }
}


public class PathExtension
{
    public static string Combine( params string[ ] paths )
    {
        string retval = string.Empty;

        foreach( string path in paths )
        {
            retval = System.IO.Path.Combine( retval, path );
        }

        return retval;    
    }
}
