/*
 * Static values shared across scenes: the user, page and menu indices and an asset bundle. They
 * last for the whole process, so each load sees what the previous one left.
 */
using UnityEngine;

namespace Cydafen_Android_ClassDLL
{
    //场景之间共用的变量
    public static class PublicVariableStorage
    {
        public static SceneMode sceneMode;
        //登录用户（由Android端传入）
        public static string userID;
        //三级菜单（页码）的当前页
        public static int threeNumberIndex = 1;
        //二级菜单的当前页与按钮
        public static string two_PageIndex = "0";
        public static string two_ButtonIndex = "0";
        public static int indexPaginhRecord;
        public static AssetBundle assetBundle;
    }

    public enum SceneMode
    {
        Speed
    }
}
