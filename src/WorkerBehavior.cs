/*
 * Drives both workers and the product boxes they spawn, telling them apart by the "Product" tag. A
 * worker loops between a right point, where it waits productionTime seconds with a progress bar,
 * and a left point, where it spawns a product onto the lift. The left, right and up flags choose
 * the current leg in Update, and the callbacks WaitEatFeed, WaitSpawnProduct and SpawnProduct,
 * invoked by name, move the cycle on. A spawned product jumps with DOTween, rises to the storage
 * point, credits profit and destroys itself. Boosters change the loop: Basketball turns the walk
 * into a throw, Monster spawns two products, and a ready booster marks one product.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Statistics;

public class WorkerBehavior : MonoBehaviour
{    
    public float speed;
    public void SetSize(Transform _object, float size)
    {
        // The size is the Image's preferred size divided by size. For example, a 164x240 sprite
        // with size 4.1 becomes 40 by about 58.54.
        _object.GetComponent<RectTransform>().sizeDelta = new Vector2(_object.GetComponent<Image>().preferredWidth / size, _object.GetComponent<Image>().preferredHeight / size);
    }
    void SetSizeProduct(Transform _object, float sizeX, float sizeY)
    {
        // Gives booster products a fixed 23 by 31 rect.
        _object.GetComponent<RectTransform>().sizeDelta = new Vector2(23f, 31f);
    }
    [HideInInspector]
    public Sprite spriteProduct;
    [HideInInspector]
    public string nameUpdate;

    /// <summary>
    /// The left target's x is drawn from -185 to -115, which is the border plus 70. The right
    /// target's x lies up to 40 units to the left of the worker's starting x.
    /// </summary>
    private float leftPointBorder = -185f;
    private float differenceLeftBorder = 70f;
    private float differenceRightBorder = 40f;
    /// <summary>
    /// Both targets are re-rolled each cycle, so successive trips end at slightly different spots.
    /// </summary>
    private Vector2 pointLeft;
    private Vector2 pointRight;
    private float randomLeftPointBorder;
    private float randomRightPointBorder;
    private float rightPointBorder;
    /// <summary>
    /// The spawning worker sets this before the product's Start runs. The product rises to this
    /// point on its up leg.
    /// </summary>
    private Vector2 posBoxStorage;
    public bool left = true;
    public bool right;
    public bool up;
    public float minYFeed;
    public float maxYFeed;
    /// <summary>
    /// Re-rolled on every spawn as a random whole number from 40 to 79, and used as the jump
    /// height.
    /// </summary>
    public float forcePunch;    
    Animator animationWorker;
    public Image product;
    public Image productForMonster;
    public GameObject objBarWaitProduct;
    /// <summary>
    /// boostedProduct marks a product instance that carries a booster. boostedSpawnProduct marks a
    /// worker whose next spawned product will carry it.
    /// </summary>
    public bool boostedProduct;
    public bool boostedSpawnProduct;
    Vector2 startPosProduct;
    public Animator animationGlowDrinks;
    BoosterType boosterType;
    [HideInInspector]
    public int productionTime;
    public BarWorkerWaitProduct barWorkerWaitProduct;

    void Start()
	{
        if (GameManager.GM.ChooseItemPanelPRO)
        {
            // The key uses the floor index looked up by nameUpdate, so nameUpdate must be set
            // before Start. SpawnWorker sets it right after Instantiate. A missing key gives 0,
            // which makes the wait immediate.
            productionTime = PlayerPrefs.GetInt("ProductionTime" + UpdateData.updates[nameUpdate].indexUpdate.ToString());
        }
        else
        {
            productionTime = 1;
        }
        // The spawn x becomes the right border. For example, a worker spawned at x 20 gets right
        // targets with x between -20 and 20.
        rightPointBorder = transform.localPosition.x;
        randomRightPointBorder = Random.Range(rightPointBorder, rightPointBorder - differenceRightBorder);
        pointRight = new Vector2(randomRightPointBorder, Random.Range(minYFeed, maxYFeed));
        randomLeftPointBorder = Random.Range(leftPointBorder, leftPointBorder + differenceLeftBorder);
        pointLeft = new Vector2(randomLeftPointBorder, Random.Range(minYFeed, maxYFeed));
        if (GameManager.GM.UseBoosterBasketball)
        {
            // With the Basketball booster the left point sits 30 units left of the right point, so
            // the worker only steps aside and throws.
            pointLeft = pointRight - Vector2.right * 30f;
        }
        animationWorker = GetComponent<Animator>();
        // Products skip this setup. The carried images and the booster registration belong to
        // workers only.
        if (tag != "Product")
        {
            startPosProduct = product.transform.localPosition;
            product.enabled = true;
            product.sprite = spriteProduct;
            productForMonster.sprite = spriteProduct;
            SetSize(product.transform, 4.1f);
            SetSize(productForMonster.transform, 4.1f);
            SetSize(transform, 6f);
            BoostersManager.In.FixInitBoostersForNewWorkers(this);
        }
        else if (boostedProduct)
        {
            SetSizeProduct(transform, 4.1f, 3f);
        }
        else
        {
            SetSize(transform, 4.1f);
        }
    }

    void Update()
	{
        if (tag != "Product")
        {
            // The animator runs at its normal rate only while speed is exactly 150. Any other
            // speed, including 100 and the tap boost, plays it four times as fast.
            animationWorker.speed = speed == 150f ? 1 : 4;
        }
        if (left)
		{
            transform.localPosition = Vector2.MoveTowards(transform.localPosition, pointLeft, Time.deltaTime * speed);            
			// MoveTowards lands exactly on the target once it is within one step, so this equality
			// becomes true on arrival.
			if ((Vector2)transform.localPosition == pointLeft)
            {
                if (!GameManager.GM.UseBoosterBasketball)
                {
                    animationWorker.enabled = false;
                    WaitSpawnProduct();
                }
                else
                {
                    animationWorker.SetTrigger("ThrowProduct");
                    // The carried image rises 30 units over 0.3 seconds, the spawn follows at 0.4
                    // seconds and the cycle resumes at 0.6 seconds. Under Basketball,
                    // WaitSpawnProduct does not spawn again, so each throw makes one product.
                    product.transform.DOLocalMove(startPosProduct + Vector2.up * 30f, 0.3f);
                    Invoke("WaitSpawnProduct", 0.6f);
                    Invoke("SpawnProduct", 0.4f);
                }                
                left = false;
                // Speed drops back to 100 on every arrival, so a tap boost lasts only for the
                // current leg.
                speed = 100f;
            }
		}
        if(right)
        {
            transform.localPosition = Vector2.MoveTowards(transform.localPosition, pointRight, Time.deltaTime * speed);
            if((Vector2)transform.localPosition == pointRight && !up)
            {
                objBarWaitProduct.SetActive(true);
                animationWorker.enabled = false;
                // WaitEatFeed is invoked by name after productionTime seconds. UpSpeed can cancel
                // this call and run WaitEatFeed early.
                Invoke("WaitEatFeed", productionTime);
                right = false;
                speed = 100f;
            }
        }  
        if(up)
        {
            transform.localPosition = Vector2.MoveTowards(transform.localPosition, posBoxStorage, Time.deltaTime * speed);
            if((Vector2)transform.localPosition == posBoxStorage)
            {
                // Arrival credits once the profit the floor shows (with its prestige multiplier), then
                // destroys the box.
                UpdateData.Update update = UpdateData.updates[nameUpdate];
                GameManager.GM.allProfit += update.GetData(1) * update.button.GetComponent<UIUpdateBehavior>().GetMultiplierPrestige();
                GameManager.GM.currentAmountProfit.text = NumberSystem.Output(GameManager.GM.allProfit);
                up = false;
                if (boostedProduct)
                {
                    // On arrival, a booster product switches on the object for the currently
                    // selected booster type, looked up by the type's name.
                    BoostersManager.In.objectsBoosters[BoostersManager.In.types[BoostersManager.In.currentIndexBooster].ToString()].SetActive(true);
                }
                StatisticsManager.Instance.Increase("Items shippied", 1d);
                Destroy(gameObject);                
            }               
        }
    }

    public void SpawnTwoProduct()
    {
        // Hides the second carried image and spawns an extra product, so the Monster booster gives
        // two boxes per trip.
        productForMonster.enabled = false;
        SpawnProduct();
    }

    public void SpawnProduct()
    {
        product.enabled = false;
        // Under Monster the carried image is not moved back to its start position.
        if (!GameManager.GM.UseBoosterMonster)
        {
            product.transform.localPosition = startPosProduct;
        }        
        // The product is also a WorkerBehavior. Its Start runs on a later frame, which is why its
        // left, nameUpdate, speed and posBoxStorage fields can be set below before it acts on
        // them.
        GameObject objectProduct = Instantiate(GameManager.GM.prefabProduct, transform.position + Vector3.up * 0.3f, Quaternion.identity, GameManager.GM.liftForAllBoxes);
        objectProduct.transform.SetParent(GameManager.GM.liftForAllBoxes, false);
        objectProduct.GetComponent<WorkerBehavior>().left = false;
        objectProduct.GetComponent<WorkerBehavior>().nameUpdate = nameUpdate;
        objectProduct.GetComponent<Image>().sprite = spriteProduct;
        objectProduct.GetComponent<WorkerBehavior>().speed = 100f;
        // Moves the booster glow from the worker to the new product. The worker's glow layer is
        // zeroed and the product's is set to 1, the product takes the booster sprite, and the
        // worker goes back to its normal sprite. The layer index is the booster type plus one,
        // which leaves layer 0 as the base.
        if(boostedSpawnProduct)
        {            
            animationGlowDrinks.enabled = false;
            animationGlowDrinks.SetLayerWeight((int)boosterType + 1, 0f);
            objectProduct.GetComponent<WorkerBehavior>().animationGlowDrinks.SetLayerWeight((int)boosterType + 1, 1f);
            objectProduct.GetComponent<WorkerBehavior>().animationGlowDrinks.enabled = true;
            boostedSpawnProduct = false;
            objectProduct.GetComponent<Image>().sprite = product.GetComponent<Image>().sprite;            
            product.GetComponent<Image>().sprite = spriteProduct;            
            SetSize(product.transform, 4.1f);
            objectProduct.GetComponent<WorkerBehavior>().boostedProduct = true;
        }
        float timeToTween = Random.Range(0.8f, 1.2f);
        float randomX = Random.Range(-7.5f, 7.5f);
        // The storage x matches the jump's landing x. The y rises 234.56 per floor from 98, so for
        // example 3 floors give 801.68.
        objectProduct.GetComponent<WorkerBehavior>().posBoxStorage = new Vector3(randomX, 234.56f * GameManager.GM.currentAmountFloors + 98f);
        forcePunch = Random.Range(40, 80);
        Sequence moveProductInboxSequence = DOTween.Sequence();
        // One jump of height forcePunch over 0.8 to 1.2 seconds, landing at the random x at the
        // same height. The full spin runs in parallel, outside the sequence.
        moveProductInboxSequence.Append(objectProduct.transform.DOLocalJump(new Vector2(randomX, objectProduct.transform.localPosition.y), forcePunch, 1, timeToTween));
        objectProduct.transform.DOLocalRotate(new Vector3(0f, 0f, 360f), timeToTween, RotateMode.FastBeyond360);
        // After landing a squash punch plays. Only when it completes does the product start its up
        // leg in Update.
        moveProductInboxSequence.AppendCallback(() => {
            Sequence punchScaleProduct = DOTween.Sequence();
            punchScaleProduct.Append(objectProduct.transform.DOPunchScale(new Vector3(0.25f, -0.25f, 0f), 0.25f, 0, 1f));
            punchScaleProduct.AppendCallback(() => {
               objectProduct.GetComponent<WorkerBehavior>().up = true;
               
           });           
       });
    }
    public void UpSpeed()
	{
        // A tap during the ClickWorker tutorial step completes that step and launches the next one
        // after 2 seconds.
        if(!Tutorial.T.finished && Tutorial.T.currentStep == Tutorial.Step.ClickWorker)
            {
                Tutorial.T.CheckFinishStep();
                Tutorial.T.Invoke("LaunchStep", 2f);
            }
        speed = 300f;        
        if ((Vector2)transform.localPosition == pointRight)
        {
            // At the right point, a tap adds 2 seconds of progress. For example, with
            // productionTime 5, a bar time of 3.5 becomes 5.5, so the pending WaitEatFeed is
            // cancelled and run now.
            barWorkerWaitProduct.time += 2f;
            if(barWorkerWaitProduct.time >= productionTime)
            {
                // CancelInvoke with no arguments drops every pending Invoke on this component, not
                // only WaitEatFeed.
                CancelInvoke();
                WaitEatFeed();
            }
            
        }
        // This shortcut is skipped under Basketball, whose throw runs on its own timed invokes.
        if ((Vector2)transform.localPosition == pointLeft && !GameManager.GM.UseBoosterBasketball)
        {
            CancelInvoke();
            WaitSpawnProduct();
        }
        StatisticsManager.Instance.Increase("Speed Up Workers", 1d);
    }

    void WaitSpawnProduct()
    {
        randomLeftPointBorder = Random.Range(leftPointBorder, leftPointBorder + differenceLeftBorder);
        pointLeft = new Vector2(randomLeftPointBorder, Random.Range(minYFeed, maxYFeed));
        if (GameManager.GM.UseBoosterBasketball)
        {
            pointLeft = pointRight - Vector2.right * 30f;
        }
        // Starts the walk back to the right point with the matching animation.
        right = true;
        animationWorker.SetBool("WorkingRight", true);
        animationWorker.enabled = true;
        if(!GameManager.GM.UseBoosterBasketball)
        {
            SpawnProduct();
            if (GameManager.GM.UseBoosterMonster)
            {
                SpawnTwoProduct();
            }
        }
        
    }

    public void WaitEatFeed()
	{
		objBarWaitProduct.SetActive(false);
		randomRightPointBorder = Random.Range(rightPointBorder, rightPointBorder - differenceRightBorder);
		pointRight = new Vector2(randomRightPointBorder, Random.Range(minYFeed, maxYFeed));
        if (GameManager.GM.UseBoosterBasketball)
            {
                pointLeft = pointRight - Vector2.right * 30f;
            }
		left = true;        
        animationWorker.SetBool ("WorkingRight", false);
        animationWorker.enabled = true;
        // A ready booster is taken only by a worker on the newest open floor. readyForActivation
        // is then cleared, so only one worker takes it.
        if (BoostersManager.In.readyForActivation && GameManager.GM.openFloors - 1 == UpdateData.updates[nameUpdate].indexUpdate)
        {
            boosterType = BoostersManager.In.types[BoostersManager.In.currentIndexBooster];
            if (boosterType == BoosterType.Frenzy)
            {
                // A booster type without a branch keeps the normal sprite but is still resized and
                // given the glow.
                product.GetComponent<Image>().sprite = GameManager.GM.spriteFrenzy;
            }
            else if(boosterType == BoosterType.Basketball)
            {
                product.GetComponent<Image>().sprite = GameManager.GM.spriteBasketball;
            }
            else if(boosterType == BoosterType.Monster)
            {
                product.GetComponent<Image>().sprite = GameManager.GM.spriteMonster;
            }
            else if (boosterType == BoosterType.Gold)
            {
                product.GetComponent<Image>().sprite = GameManager.GM.spriteGold;
            }
            SetSizeProduct(product.transform, 4.1f, 3f);
            animationGlowDrinks.SetLayerWeight((int)boosterType + 1, 1f);
            animationGlowDrinks.enabled = true;
            BoostersManager.In.readyForActivation = false;            
            boostedSpawnProduct = true;            
        }
        // Shows the carried product again for the leg back to the left point.
        product.enabled = true;
        if (GameManager.GM.UseBoosterMonster)
        {
            productForMonster.enabled = true;
        }
        
    }
}
