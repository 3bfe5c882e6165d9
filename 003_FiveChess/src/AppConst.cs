/*
 * Holds the game's global settings and resolves where game data lives: either the streamingAssets
 * package folder or the package path from the launcher arguments. DataPath picks between the two
 * on every read, so it follows AppArgs once that is set, while ProjPath is computed once, when the
 * class is first used. CopyPackage reads a temp folder and a target folder from the shared
 * application bundle through GetBundleValue, wipes the target, then mirrors the temp tree into it
 * with CopyDirFiles.
 */
using NDPluginsKit.Context;
using System;
using System.IO;
using UnityEngine;

public class AppConst {
    public static int GameFrameRate = 30; //游戏帧频
    public static Lannerex.Args.EbArgs AppArgs = null;  //启动器瘦身参数
    public static bool IsPlayMusic = true; //是否有背景音效

    /// <summary>
    /// 游戏资源目录，真机下直接读取包体里streamingAssets中的文件
    /// </summary>
    public static string ProjPath = string.Format("{0}/{1}/", 
        Application.streamingAssetsPath, "GameDatas/package");


    /// <summary>
    /// 资源加载路径
    /// 1. 默认情况下，streamingAssets文件夹下资源加载目录为： GameDatas/package
    /// 2. 启动器升级过程中，可能会使用新的路径
    /// </summary>
    public static string DataPath
    {
        // Evaluated on each access; in the editor the streamingAssets folder wins even when
        // AppArgs is set.
        get
        {
            //如果外部启动器没有传入参数给游戏，则默认使用启动器目录下资源目录
            if (AppArgs == null || Application.isEditor)
            {
                return string.Format("{0}/{1}/",
                    Application.streamingAssetsPath, "GameDatas/package");
            }
            else
            {
                return AppArgs.PackagePath;
            }
        }
    }

    /// <summary>
    /// 拷贝游戏数据包
    /// </summary>
    public void CopyPackage()
    {
        try
        {
           
            // A missing bundle or key gives an empty string, and Directory.Exists on an empty path
            // is false, so without both keys nothing is deleted or copied.
            string sourceDir = GetBundleValue("Lannerex.PackageTemp");
            string destDir = GetBundleValue("Lannerex.PackagePath");

            // The destination is wiped first so files removed from the source do not survive the
            // copy; without a source folder it is kept as it is.
            if (Directory.Exists(sourceDir) && Directory.Exists(destDir))
            {
                Directory.Delete(destDir,true);
            }

            // If the temp source folder is missing, nothing is copied.
            CopyDirFiles(sourceDir, destDir);
        }
        catch (Exception e)
        {
            Debug.LogError(string.Format("CopyDirFiles failed :{0}", e));
        }
    }

    /// <summary>
    /// Copies every file under sourceDir at any depth, keeping relative paths and overwriting
    /// existing files; files that exist only in destDir are left alone. An exception ends the loop
    /// and is logged, so files copied before it stay in place.
    /// </summary>
    private static void CopyDirFiles(string sourceDir, string destDir)
    {
        try
        {
            if (!Directory.Exists(sourceDir))
            {
                return;
            }

            if (!Directory.Exists(destDir))
            {
                Directory.CreateDirectory(destDir);
            }

            string[] files = Directory.GetFiles(sourceDir, "*.*", SearchOption.AllDirectories);
            int len = sourceDir.Length;

            foreach (string sourcefile in files)
            {
                // The relative part is found by cutting off sourceDir's length, e.g. sourceDir
                // D:\tmp and file D:\tmp\a\b.txt give \a\b.txt, so destDir D:\pkg receives
                // D:\pkg\a\b.txt.
                string sourceName = sourcefile.Substring(len);
                string destfile = destDir + sourceName;
                string destPath = Path.GetDirectoryName(destfile);
                if (!Directory.Exists(destPath))
                {
                    if (destPath != null)
                        Directory.CreateDirectory(destPath);
                }
                File.Copy(sourcefile, destfile, true);

            }
        }
        catch (Exception e)
        {
            Debug.LogError(string.Format("CopyDirFiles failed :{0}", e));
        }
    }

   private static string GetBundleValue(string key)
    {
        var context = ApplicationContext.Instance;
        var bundle = context.GetBundle();

        if (bundle == null || bundle.GetValue(key) == null)
            return "";

        return bundle.GetValue(key).ToString();
    }

   /// <summary>
   /// Lists only .exe files directly inside path, not in subfolders; returns null rather than an
   /// empty array when the folder is missing, so callers must check for null.
   /// </summary>
   public static string[] FindExeFiles(string path)
    {
        if (Directory.Exists(path))
        {
            string[] files = Directory.GetFiles(path, "*.exe", SearchOption.TopDirectoryOnly);
            return files;
        }
        else
        {
            Debug.LogWarning("The path is no exist!");
            return null;
        }
    }
}
