/*
 * Fills the entry slots with one page of Obj, chosen by the shared 1-based threeNumberIndex. Each
 * slot shows title, user, update date and thumbnail joined by " | ", and ClearSprite blanks them
 * all.
 */
using UnityEngine;
using UnityEngine.UI;
using Cydafen_Android_ClassDLL;

//自制上下左右翻页
public class Pagin : MonoBehaviour
{
    public ObjectStore[] Obj;
    public AssetLoadEnum loadEnum;
    //词条格子（由场景连接），格子数即每页条数；每格显示标题、用户、日期和缩略图
    public Text[] items;

    //显示第threeNumberIndex页，超出部分的格子为空
    public void InitItems()
    {
        // Page 2 with 4 slots starts at Obj[4].
        int first = (PublicVariableStorage.threeNumberIndex - 1) * items.Length;
        for (int i = 0; i < items.Length; i++)
        {
            // Blank first, so a short last page leaves no text from the previous page.
            items[i].text = string.Empty;
            if (first + i < Obj.Length)
            {
                ObjectStore store = Obj[first + i];
                items[i].text = store.EntryTitle + " | " + store.UserName + " | " + store.UpdateDate + " | " + store.ThumbnailUrl;
            }
        }
    }

    //清空所有格子
    public void ClearSprite()
    {
        foreach (Text item in items)
        {
            item.text = string.Empty;
        }
    }
}
