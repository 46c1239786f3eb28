/*
 * Resets the page-number slots to consecutive numbers from 1, so five slots read 1 to 5.
 */
using UnityEngine;
using UnityEngine.UI;

//左右翻页
public class PageNumberPaging : MonoBehaviour
{
    //页码格子（由场景连接）
    public Text[] numbers;

    //页码回到最前面：1, 2, …
    public void Initialization()
    {
        for (int i = 0; i < numbers.Length; i++)
        {
            numbers[i].text = (i + 1).ToString();
        }
    }
}
