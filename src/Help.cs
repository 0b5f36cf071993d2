/*
 * Parents the help pages. SelfDisactive destroys the last child carrying HelpPopup, searching from
 * the end so the most recently added page closes first, and does nothing if there is none.
 */
using UnityEngine;

/// <summary>
/// 帮助页面的父节点
/// </summary>
public class Help : MonoBehaviour
{
    public static Help instance;

    void Awake()
    {
        instance = this;
    }

    //关闭最上面的帮助页面
    public void SelfDisactive()
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            if (transform.GetChild(i).GetComponent<HelpPopup>() != null)
            {
                Destroy(transform.GetChild(i).gameObject);
                return;
            }
        }
    }
}
