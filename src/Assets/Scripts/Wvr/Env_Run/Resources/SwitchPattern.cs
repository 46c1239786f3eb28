/*
 * Shows the current menu choices as labels. Each switch method copies the clicked button's
 * Transform name into its menu's Text, so a button's name is its displayed label. load only caches
 * a page string in selectItemPage for an item selector to read.
 */
using UnityEngine;
using UnityEngine.UI;

//三级菜单切换脚本：各菜单显示选中按钮的名字
public class SwitchPattern : MonoBehaviour
{
    public Text firstLevelMenu;
    public Text twoLevelMenu;
    //三级菜单（页码）
    public Text threeLevelMenu;
    public Text leftMenu;
    public Text rightMenu;
    //selectItem脚本的缓存页码
    public string selectItemPage;

    public void FirstLevelMenu_Switch(Transform button) { firstLevelMenu.text = button.name; }
    public void TwoLevelMenu_Switch(Transform button) { twoLevelMenu.text = button.name; }
    public void ThreeLevelMenu_Switch(Transform button) { threeLevelMenu.text = button.name; }
    public void LeftMenu_Switch(Transform button) { leftMenu.text = button.name; }
    public void RightMenu_Switch(Transform button) { rightMenu.text = button.name; }

    //刷新selectItem脚本的缓存值
    public void load(string page) { selectItemPage = page; }
}
