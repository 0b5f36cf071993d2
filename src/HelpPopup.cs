using UnityEngine;

//标记帮助页面
public class HelpPopup : MonoBehaviour
{
}
