/*
 * Static helpers for hex colour strings, for delayed callbacks run as coroutines attached through
 * SceneAttachment, and for Android filesystem queries made by calling android.os classes.
 */
using UnityEngine;
using System.Collections;
using System;
using BrataRen.Framework.SceneAttach;

public static class Util 
{
#region Color
    /// <summary>
    /// Produces six uppercase hex digits in RGB order and drops alpha, so (255, 128, 0) gives
    /// "FF8000".
    /// </summary>
    public static string ColorToHex( Color32 color )
    {
        string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");

        return hex;
    }

    /// <summary>
    /// Expects at least six hex digits with no leading "#" and reads fixed two-character slices.
    /// Alpha is always 255, so "FF8000" gives (255, 128, 0, 255).
    /// </summary>
    public static Color HexToColor( string hex )
    {
        byte r 	= byte.Parse( hex.Substring( 0, 2 ), System.Globalization.NumberStyles.HexNumber );
        byte g 	= byte.Parse( hex.Substring( 2, 2 ), System.Globalization.NumberStyles.HexNumber );
        byte b 	= byte.Parse( hex.Substring( 4, 2 ), System.Globalization.NumberStyles.HexNumber );

        return new Color32 ( r, g, b, 255 );
    }
#endregion

#region Coroutines
    /// <summary>
    /// Waits in scaled time, so a Time.timeScale of 0, as set by PauseMenu, holds the action back.
    /// CallRealTimeDelayed ignores the time scale.
    /// </summary>
    public static void CallTimeDelayed( float delay, Action action )
    {
        SceneAttachment.AttachCoroutine( WaitOnAction( delay , action ) );
    }

    public static Coroutine CallRealTimeDelayed( float delay, Action action )
    {
        return SceneAttachment.AttachCoroutine( WaitRealTimeOnAction( delay , action ) );
    }

    public static void CallFrameDelayed( int delay, Action action )
    {
        SceneAttachment.AttachCoroutine( PerformAfterFrame( delay , action ) );
    }

    static IEnumerator WaitOnAction(float delay , Action action)
    {
        yield return new WaitForSeconds( delay );
        action();
    }

    static IEnumerator WaitRealTimeOnAction(float delay , Action action)
    {
        yield return new WaitForSecondsRealtime( delay );
        action();
    }

    static IEnumerator PerformAfterFrame(int count , Action action)
    {
        // Each yield null waits one frame. A count of 0 runs the action as soon as the coroutine
        // starts, and 2 runs it two frames later.
        for (int i = 0; i < count; ++i)
            yield return null;

        action();
    }
#endregion

#region SystemPaths
    public static string GetSystemRootDirectoryPath()
    {
        AndroidJavaClass environment = new AndroidJavaClass("android.os.Environment");
        return environment.CallStatic<AndroidJavaObject>("getRootDirectory").Call<string>("getAbsolutePath");
    }

    public static string GetSystemDataDirectoryPath()
    {
        AndroidJavaClass environment = new AndroidJavaClass("android.os.Environment");
        return environment.CallStatic<AndroidJavaObject>("getDataDirectory").Call<string>("getAbsolutePath");
    }

    public static long GetAvailableBytes(string path)
    {
        AndroidJavaObject statFs = new AndroidJavaObject( "android.os.StatFs", path );
        return statFs.Call<long>("getAvailableBytes");
    }

#endregion
}
