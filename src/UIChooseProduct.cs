/*
 * Runs the product-picking panel for one floor. Each time it is enabled, it fills its slots with
 * distinct random sprites from UpdateData's choice pool. In PRO mode each slot also gets a
 * shuffled production time and a matching profit. ChooseProduct records the clicked slot and moves
 * the tick marker onto it. FinishChoice commits the pick to the floor's WorkerMachineryBehavior,
 * saves it and hides the panel, so workerMachineryBehavior and indexFloorSelected must be set
 * before the panel is enabled.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIChooseProduct : MonoBehaviour
{
    [HideInInspector]
    public WorkerMachineryBehavior workerMachineryBehavior;
    public List<Image> productSelection;
    public List<Sprite> selectedProductsUI = new List<Sprite>(6);
    CHOICE choice;
    public GameObject buttonDone;
    Sprite spriteProduct;
    public GameObject daw;
    [HideInInspector]
    public int indexFloorSelected;

    public Text[] profits;
    /// <summary>
    /// After the shuffle, slot i uses profitsMultiplies[i] both as its profit factor and as its
    /// production time in seconds.
    /// </summary>
    List<int> profitsMultiplies = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
    double[] newProfit = new double[6];
    public Text[] productionTime;
    int choisedIndexPicture;
    double basicProfit;
    int saveIndex;

    public enum CHOICE
    {
        Products
    }

    #region AWAKE STARTS DISABLE
    private void OnEnable()
    {
        daw = Instantiate(Resources.Load("Daw"), productSelection[0].transform) as GameObject;
        if(GameManager.GM.ChooseItemPanelPRO)
        {
            basicProfit = UpdateData.updates[workerMachineryBehavior.name].GetData(1);
            Mixing.Shuffle(profitsMultiplies);
        }
        for(int i = 0; i < productSelection.Count; i++)
        {
            // Each drawn sprite is removed from the pool so the slots stay distinct, which means
            // the pool needs at least as many sprites as there are slots.
            int index = Random.Range(0, UpdateData.UD.specialListForChoicesProducts.Count);
            productSelection[i].sprite = UpdateData.UD.specialListForChoicesProducts[index];
            UpdateData.UD.specialListForChoicesProducts.RemoveAt(index);
            selectedProductsUI.Add(productSelection[i].sprite);
            if(GameManager.GM.ChooseItemPanelPRO)
            {            
                // profit
                int sign = Random.Range(-1, 1);
                newProfit[i] = basicProfit * profitsMultiplies[i];
                newProfit[i] += Mathf.Sign(sign) * (newProfit[i] * 0.1f);
                profits[i].text = NumberSystem.Output(newProfit[i]);
                productionTime[i].text = profitsMultiplies[i] + "s";
            }
        }
    }
    #endregion

    public void FinishChoice()
    {
        SetChoice();
        this.gameObject.SetActive(false);
    }
    void SetChoice()
    {
        // Runs exactly once, for the only CHOICE value.
        for (choice = CHOICE.Products; choice <= CHOICE.Products; choice++)
        {
            switch (choice)
            {
                case CHOICE.Products:
                    // If nothing was clicked, the first offered sprite is taken.
                    if (spriteProduct == null)
                    {
                        spriteProduct = selectedProductsUI[0];
                    }
                    spriteProduct = CheckClickChoice(UpdateData.UD.products, spriteProduct);
                    workerMachineryBehavior.spriteProduct = spriteProduct;
                    // The chosen sprite leaves the local list for good. The pool is then rebuilt
                    // from that list, so sprites that were shown but not picked become available
                    // again.
                    UpdateData.UD.localProducts.Remove(spriteProduct);
                    UpdateData.UD.specialListForChoicesProducts = UpdateData.UD.localProducts.ToList();
                    break;
            }

            // Appends the sprite's index in UpdateData.products to a comma-separated PlayerPrefs
            // list, so "0,3," becomes "0,3,5,".
            string savedChoices = PlayerPrefs.GetString(choice.ToString());
            savedChoices += saveIndex + ",";
            PlayerPrefs.SetString(choice.ToString(), savedChoices);
        }

        choice = CHOICE.Products;
        spriteProduct = null;
        selectedProductsUI.Clear();

        if(GameManager.GM.ChooseItemPanelPRO)
        {
            // Write profit floor
            PlayerPrefs.SetInt("ProductionTime" + indexFloorSelected, profitsMultiplies[choisedIndexPicture]);
            // Stores the chosen slot's profit and rebuilds the floor's per-level profit table from
            // it.
            UpdateData.UD.ReWriteCurrentProfitUpdateData(indexFloorSelected, newProfit[choisedIndexPicture]);
            workerMachineryBehavior.GetComponent<UIUpdateBehavior>().UIUpdateData();
            choisedIndexPicture = 0;
        }

        SaveManager.SM.emptyFloors[indexFloorSelected].gameObject.SetActive(false);
        workerMachineryBehavior.enabled = true;
        GameManager.GM.FinishSetuByFloor();
        SaveManager.SM.Save();
    }

    Sprite CheckClickChoice(List<Sprite> sprites, Sprite choisedSprite)
    {
        // Falls back to the first product, at index 0, when the sprite is not in the list.
        saveIndex = sprites.FindIndex(x => x == choisedSprite);
        if (saveIndex == -1)
        {
            choisedSprite = sprites[0];
            saveIndex = 0;
        }
        return choisedSprite;
    }

    public void ChooseProduct(Image product)
    {
        Destroy(daw);
        switch (choice)
        {
            case CHOICE.Products:
                spriteProduct = product.sprite;
                break;
        }

        if(GameManager.GM.ChooseItemPanelPRO)
        {
            // Remembers which slot was clicked so SetChoice can take that slot's profit and time.
            choisedIndexPicture = productSelection.FindIndex(x => x == product);
        }
        daw = Instantiate(Resources.Load("Daw"), product.transform) as GameObject;
    }

    #region DISABLE IMPORTANT

    /// <summary>
    /// FinishChoice's deactivation arrives here and removes the tick, so the next OnEnable starts
    /// with a single fresh marker.
    /// </summary>
    private void OnDisable()
    {
        Destroy(daw);
    }

    #endregion
}
