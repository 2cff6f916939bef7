/*
 * Shows the total gold as a formatted number on awake, on each enable and whenever UpdateText is
 * called.
 */
using UnityEngine;

public class SetTotalGoldTextBehavior : MonoBehaviour
{
  private UILabel label;

  void Awake()
  {
    label = GetComponent<UILabel>();
    UpdateText();
  }

  void OnEnable()
  {
    UpdateText();
  }

  public void UpdateText()
  {
    label.text = NumberFormatTool.FormattedNumber(CurrencyManager.instance.totalGold);
  }
}
