/*
 * On enable, shows the retry price amount, and shows the money icon only when the price type is
 * Money.
 */
using UnityEngine;

public class TryAgainPriceUI : MonoBehaviour {

    [SerializeField]
    private UILabel price;

    [SerializeField]
    private GameObject moneyIcon;

    void OnEnable()
    {
        PriceGroup priceGroup = LevelManager.Instance.CalculateTryAgainPrice();
        moneyIcon.SetActive(priceGroup.type.Equals(PriceType.Money));
        price.text = Custom.ToString(priceGroup.amount);
    }
}
