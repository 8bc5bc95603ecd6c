using UnityEngine;

public class Factory : MonoBehaviour
{
    public bool isActive;
    public bool isStoped;
    public recipte recipte;
    public int recepteIndex = -1;

    [Header("time")]
    public float targetTime;
    public float actulalTime;

    bool isLocked;
    bool clickOnFactory;

    public float payByOnce;

    public GameObject effects;

    
    void Start()
    {
        
    }
    private void OnMouseUp()
    {
        if (Manager.get().isAllWindowClosed()&& !isLocked &&clickOnFactory)
        {
            Manager.get().OpenFactoryWindow(this);
            // tutorial krok otworz fabryke oraz wybierz receptę
            if (Manager.get().tutorialIndex == 6 || Manager.get().tutorialIndex == 11)
            {
                Manager.get().changeTutorialStep();
            }
        }
        isLocked = false;
        clickOnFactory = false;
        CancelInvoke("lockClick");
    }
    private void OnMouseDown()
    {
        isLocked = false;
        Invoke("lockClick", .15f);

        clickOnFactory = true;
    }

    void lockClick()
    {
        isLocked = true;
    }
    private void OnDisable()
    {
        cancelProduction();
    }
    private void OnDestroy()
    {
        cancelProduction();
    }

    // Update is called once per frame
    void Update()
    {
        // jzeli fabryka jest aktywna i nie skonczyla jeszcze roboty i rescept to ustaw go i jej komunikacje
        if(gameObject.activeSelf&& recipte != null && isActive &&!IsInvoking("endProduction"))
        {
            startProduction(0);
        }
        else if (!isActive && IsInvoking("endProduction"))
        {
            cancelProduction();
        }
        // po zaladowaniu gry znajdz rescept w tablicy i zapisz jego index
        if(recepteIndex != -1 && recipte == null)
        {
            recipte = Manager.get().allReciptes[recepteIndex];
        }
        // gdyby fcaljend index w tablicy i zapisac jego index
        if (recipte != null)
        {
            recepteIndex = Manager.get().allReciptes.IndexOf(recipte);
        }


        effects.SetActive(IsInvoking("endProduction") && isActive);
    }

    public void cancelProduction()
    {
        CancelInvoke("endProduction");
        CancelInvoke("timer");
    }
    // metoda rozpoczynajaca produkcje
    public void startProduction(float startTime = 0)
    {
        if(!isActive || IsInvoking("endProduction") || recipte == null)
        {
            return;
        }
        // magazyn nie zawiera wszystkich składników o wymaganych ilosciachs zwróc
        for (int i = 0; i < recipte.ingredients.Length; i++)
        {
            if(Magazine.getItemCount(recipte.ingredients[i]) < recipte.ingredientsCount[i])
            {
                return;
            }
        }
        // co 0.1 sekundy wykonaj funkcje timer
        InvokeRepeating("timer", .1f, .1f);

        actulalTime = startTime;
        float invokeTime = recipte.time;
        targetTime = invokeTime;

        // wykonuj funkcje endProduction mingus start time po sekundach invoketime
        Invoke("endProduction", invokeTime - startTime);

        // pieniadze za poczatkowaniu pobierane umiejentnosci produkcji
        payByOnce = ((recipte.powerPrice * Manager.instance.powerMultiplayer + recipte.waterPrice * Manager.instance.waterMultiplayer + recipte.workersPrice * Manager.instance.workerMulitplayer)/ recipte.time )* .1f;

        // zabierz item ze storou na ktory wymaga ten rescept
        for (int i = 0; i < recipte.ingredients.Length; i++)
        {
            Magazine.removeItem(recipte.ingredients[i], recipte.ingredientsCount[i]);
        }
    }
    // zatrzymanei produkcji nie uzywane
    public void stopProduction()
    {
        CancelInvoke("timer");
        isStoped = true;
    }

    // zakonczenie produkcji
    public void endProduction()
    {
        // jezeli gamebjkect jest nieaktywny lub fabryka nieaktywna to wyjdz z metody
        if (!gameObject.activeSelf || !isActive)
        {
            return;
        }
        // pobrane wszysktich cyznnosci rescepta jaego result i dodanie go do magazynu
        for (int i = 0; i < recipte.results.Length; i++)
        {
            if (recipte.resultsCount.Length > i)
            {
                Magazine.addItem(recipte.results[i], recipte.resultsCount[i]);
            }
            else
            {
                Magazine.addItem(recipte.results[i]);
            }
        }
        // usutanie akutalnego czasu oraz zabranie wszystkich invoke a nastpenzie ponowne wykonowanie metody produkcja
        actulalTime = 0f;
        CancelInvoke("timer");

        startProduction();

    }

    // timer do jednoostk produkcji, polacic koszty jeszcze nie pobrane
    void timer()
    {
        actulalTime += .1f;
        if(!IsInvoking("endProduction"))
        {
            return;
        }
        Manager.instance.dynamicMoney -= payByOnce;

    }
}
