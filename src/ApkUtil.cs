/*
 * Passes APK install, installed-package checks and app launch to static methods of the Java class
 * com.util.ApkUtil, but only on Android; on other platforms the calls do nothing and
 * HasInstalledApk returns false.
 */
using UnityEngine;

public class ApkUtil
{
	private static ApkUtil instance;
	private AndroidJavaClass apkUtilClass;

	public static ApkUtil getInstance()
	{
		if (instance == null) {
			instance = new ApkUtil ();
		}
		return instance;
	}

	public static void InstallApk(string apkPath)
	{
		if (Application.platform == RuntimePlatform.Android) {
			getInstance().InstallApkInAndroid (apkPath);
		}
	}

	public static bool HasInstalledApk(string packageName)
	{
		if (Application.platform == RuntimePlatform.Android) {
			return getInstance().HasInstallApkInAndroid (packageName);
		}
		return false;
	}

	public static void StartApp(string packageName)
	{
		if (Application.platform == RuntimePlatform.Android) {
			getInstance().StartAppInAndroid (packageName);
		}
	}

	/// <summary>
	/// Created on first use and then reused for every call.
	/// </summary>
	AndroidJavaClass getApkUtilJavaClass()
	{
		if (null == apkUtilClass) {
			apkUtilClass = new AndroidJavaClass ("com.util.ApkUtil");
		}
		return apkUtilClass;
	}

	void InstallApkInAndroid(string apkPath)
	{
		this.getApkUtilJavaClass().CallStatic("InstallApk",apkPath);
	}

	bool HasInstallApkInAndroid(string packageName)
	{
		return this.getApkUtilJavaClass().CallStatic<bool>("HasInstallApk",packageName);
	}

	void StartAppInAndroid(string packageName)
	{
		this.getApkUtilJavaClass().CallStatic("StartApp",packageName);
	}
}
