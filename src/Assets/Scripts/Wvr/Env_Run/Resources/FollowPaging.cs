/*
 * Writes channel names (WikiName) from Obj into the channel slots one page at a time, or blanks
 * every slot.
 */
using UnityEngine;
using UnityEngine.UI;

//上下翻页
public class FollowPaging : MonoBehaviour
{
    public ObjectStore[] Obj;
    public AssetLoadEnum loadEnum;
    //频道格子（由场景连接）
    public Text[] items;

    //显示第page页（从0开始）的频道名
    public void InitItems(int page)
    {
        for (int i = 0; i < items.Length; i++)
        {
            // With 4 slots, page 1 shows Obj[4] to Obj[7]; slots past the end of Obj are blanked.
            int index = page * items.Length + i;
            items[i].text = index < Obj.Length ? Obj[index].WikiName : string.Empty;
        }
    }

    //清空所有格子
    public void Initialization()
    {
        foreach (Text item in items)
        {
            item.text = string.Empty;
        }
    }
}
