/*
 * Runs the truck showroom. It keeps an index, curTruck, over 15 truck prefabs loaded from
 * Resources. Whenever the index moves it swaps the spinning preview at pauseSpawn and writes that
 * truck's specs and price into the browse labels. NextTruck and PrevTruck wrap the index in both
 * directions, and UpdateStats then refreshes the labels. BuyTruck charges through Level, records
 * ownership, switches the driven truck and refreshes both label sets; RefreshInfo fills the info
 * labels from the driven truck, not the browsed one. Initiate must run before browsing, because it
 * creates the first preview and turns on the light.
 */
using UnityEngine;

public class ChangeTruck : MonoBehaviour
{
    /// <summary>
    /// Position and rotation at which every preview truck is spawned.
    /// </summary>
    public Transform pauseSpawn;
    /// <summary>
    /// Scene light that is turned on while a preview is shown and turned off by DestroyTruck.
    /// </summary>
    public GameObject pauseLight;
    public GameObject NotEnoughPanel;
    /// <summary>
    /// Number of showroom prefabs, named truck0 to truck14. It is the modulus that wraps curTruck,
    /// so it must match the cases in UpdateStats, RefreshInfo and GetTruckPrice.
    /// </summary>
    private int TotalTrucks = 15;
    /// <summary>
    /// The preview instance now in the scene; NextTruck and PrevTruck destroy it before they load
    /// the next one.
    /// </summary>
    public GameObject Truck;
    public UILabel truck_name;
    public UILabel gears;
    public UILabel weight;
    public UILabel horsepower;
    public UILabel price;
    public UILabel info_truck_name;
    public UILabel info_gears;
    public UILabel info_weight;
    public UILabel info_horsepower;
    /// <summary>
    /// Index of the browsed truck, from 0 to 14; it picks both the prefab path and the UpdateStats
    /// case.
    /// </summary>
    public int curTruck;

    /// <summary>
    /// Always starts browsing at index 0, whatever truck is being driven, and makes sure the
    /// preview is lit.
    /// </summary>
    public void Initiate(){
      curTruck = 0;

      // The prefab path is built from the index, so index 3 loads Vehicles/showroom/truck3.
      Truck = (GameObject)Instantiate(Resources.Load("Vehicles/showroom/truck"+curTruck.ToString()), pauseSpawn.position, pauseSpawn.rotation);
      UpdateStats();

      if(!pauseLight.activeInHierarchy){
        pauseLight.SetActive(true);
      }
    }

    public void DestroyTruck(){
      Destroy(Truck);
      pauseLight.SetActive(false);
    }

    /// <summary>
    /// Steps forward with wrap-around: from 14, (14+1)%15 gives 0. The old preview is destroyed
    /// before the new one is spawned, so only one truck stands at pauseSpawn.
    /// </summary>
    public void NextTruck(){
      curTruck=(curTruck+1)%TotalTrucks;
      Destroy(Truck);
      Truck = (GameObject)Instantiate(Resources.Load("Vehicles/showroom/truck"+curTruck.ToString()), pauseSpawn.position, pauseSpawn.rotation);
      UpdateStats();
    }

    public void PrevTruck(){
      // In C#, % keeps the sign of the left operand, so -1%15 is -1. mod turns that into 14, which
      // lets PrevTruck wrap from 0 to the last truck.
      curTruck=mod((curTruck-1),TotalTrucks);
      Destroy(Truck);
      Truck = (GameObject)Instantiate(Resources.Load("Vehicles/showroom/truck"+curTruck.ToString()), pauseSpawn.position, pauseSpawn.rotation);
      UpdateStats();
    }

    /// <summary>
    /// Non-negative remainder: with x = -1 and m = 15, (x%m + m)%m gives (-1 + 15)%15 = 14. Needs m
    /// &gt; 0.
    /// </summary>
    int mod(int x, int m){
        return (x%m + m)%m;
    }

    /// <summary>
    /// Turns the preview 0.5 degrees about the vertical axis each frame, so one full turn takes 720
    /// frames. x and z are forced to 0 so the truck stays upright.
    /// </summary>
    void LateUpdate(){
      if(Truck!=null){
        Truck.transform.eulerAngles = new Vector3(0,Truck.transform.eulerAngles.y+0.5f,0);
      }
    }

    /// <summary>
    /// Fills the info labels from Level.GetTruck(), the driven truck, not from curTruck, so they
    /// describe what the player drives. An index outside 0 to 14 leaves the labels unchanged.
    /// </summary>
    public void RefreshInfo(){
      if(Level.GetTruck()==0){
        info_truck_name.text=("Inter 93");
        info_gears.text=("13");
        info_weight.text=("7000");
        info_horsepower.text=("525");
      }else if(Level.GetTruck()==1){
        info_truck_name.text=("FT9");
        info_gears.text=("12");
        info_weight.text=("6500");
        info_horsepower.text=("425");
      }else if(Level.GetTruck()==2){
        info_truck_name.text=("Ferner Colomb");
        info_gears.text=("12");
        info_weight.text=("7500");
        info_horsepower.text=("435 ");
      }else if(Level.GetTruck()==3){
        info_truck_name.text=("Ferner Aro");
        info_gears.text=("18");
        info_weight.text=("7200");
        info_horsepower.text=("550");
      }else if(Level.GetTruck()==4){
        info_truck_name.text=("Kenner T6");
        info_gears.text=("10");
        info_weight.text=("8200");
        info_horsepower.text=("475");
      }else if(Level.GetTruck()==5){
        info_truck_name.text=("Kerner W9");
        info_gears.text=("18");
        info_weight.text=("9800");
        info_horsepower.text=("525");
      }else if(Level.GetTruck()==6){
        info_truck_name.text=("Mision CX");
        info_gears.text=("13");
        info_weight.text=("7350");
        info_horsepower.text=("460");
      }else if(Level.GetTruck()==7){
        info_truck_name.text=("Peterhorse 35");
        info_gears.text=("8");
        info_weight.text=("5200");
        info_horsepower.text=("400");
      }else if(Level.GetTruck()==8){
        info_truck_name.text=("Inter 3");
        info_gears.text=("12");
        info_weight.text=("6200");
        info_horsepower.text=("550");
      }else if(Level.GetTruck()==9){
        info_truck_name.text=("Ferner Lamb");
        info_gears.text=("16");
        info_weight.text=("7200");
        info_horsepower.text=("540");
      }else if(Level.GetTruck()==10){
        info_truck_name.text=("Hiven Grill");
        info_gears.text=("18");
        info_weight.text=("7900");
        info_horsepower.text=("600");
      }else if(Level.GetTruck()==11){
        info_truck_name.text=("Vivento 99");
        info_gears.text=("18");
        info_weight.text=("9200");
        info_horsepower.text=("700");
      }else if(Level.GetTruck()==12){
        info_truck_name.text=("Mek Convoy");
        info_gears.text=("16");
        info_weight.text=("7900");
        info_horsepower.text=("590");      
      }else if(Level.GetTruck()==13){
        info_truck_name.text=("Wispel Fan");
        info_gears.text=("18");
        info_weight.text=("9500");
        info_horsepower.text=("700");
      }else if(Level.GetTruck()==14){
        info_truck_name.text=("Wenter 8x8");
        info_gears.text=("18");
        info_weight.text=("12500");
        info_horsepower.text=("1000");
      }
    }

    /// <summary>
    /// Writes the browsed truck's specs into the browse labels. In each case the price label shows
    /// Owned when Level marks the truck owned, or else the number from GetTruckPrice, so an unowned
    /// driven truck shows 0. An index outside 0 to 14 leaves every label as it was.
    /// </summary>
    public void UpdateStats(){
      if(curTruck==0){
        truck_name.text=("Inter 93");
        gears.text=("13");
        weight.text=("7000");
        horsepower.text=("525");
        // Ownership is stored in Level as an int flag, and only the value 1 counts as owned.
        if(Level.GetTruckOwned(curTruck) == 1){
          price.text = "Owned";
        }else{
          price.text = (GetTruckPrice(curTruck)).ToString();
        }
      }else if(curTruck==1){
        truck_name.text=("FT9");
        gears.text=("12");
        weight.text=("6500");
        horsepower.text=("425");
        if(Level.GetTruckOwned(curTruck) == 1){
          price.text = "Owned";
        }else{
          price.text = (GetTruckPrice(curTruck)).ToString();
        }
      }else if(curTruck==2){
        truck_name.text=("Ferner Colomb");
        gears.text=("12");
        weight.text=("7500");
        horsepower.text=("435 ");
        if(Level.GetTruckOwned(curTruck) == 1){
          price.text = "Owned";
        }else{
          price.text = (GetTruckPrice(curTruck)).ToString();
        }
      }else if(curTruck==3){
        truck_name.text=("Ferner Aro");
        gears.text=("18");
        weight.text=("7200");
        horsepower.text=("550");
        if(Level.GetTruckOwned(curTruck) == 1){
          price.text = "Owned";
        }else{
          price.text = (GetTruckPrice(curTruck)).ToString();
        }
      }else if(curTruck==4){
        truck_name.text=("Kenner T6");
        gears.text=("10");
        weight.text=("8200");
        horsepower.text=("475");
        if(Level.GetTruckOwned(curTruck) == 1){
          price.text = "Owned";
        }else{
          price.text = (GetTruckPrice(curTruck)).ToString();
        }
      }else if(curTruck==5){
        truck_name.text=("Kerner W9");
        gears.text=("18");
        weight.text=("9800");
        horsepower.text=("525");
        if(Level.GetTruckOwned(curTruck) == 1){
          price.text = "Owned";
        }else{
          price.text = (GetTruckPrice(curTruck)).ToString();
        }
      }else if(curTruck==6){
        truck_name.text=("Mision CX");
        gears.text=("13");
        weight.text=("7350");
        horsepower.text=("460");
        if(Level.GetTruckOwned(curTruck) == 1){
          price.text = "Owned";
        }else{
          price.text = (GetTruckPrice(curTruck)).ToString();
        }
      }else if(curTruck==7){
        truck_name.text=("Peterhorse 35");
        gears.text=("8");
        weight.text=("5200");
        horsepower.text=("400");
        if(Level.GetTruckOwned(curTruck) == 1){
          price.text = "Owned";
        }else{
          price.text = (GetTruckPrice(curTruck)).ToString();
        }
      }else if(curTruck==8){
        truck_name.text=("Inter 5");
        gears.text=("12");
        weight.text=("6200");
        horsepower.text=("550");
        if(Level.GetTruckOwned(curTruck) == 1){
          price.text = "Owned";
        }else{
          price.text = (GetTruckPrice(curTruck)).ToString();
        }
      }else if(curTruck==9){
        truck_name.text=("Ferner Lamb");
        if(Level.GetTruckOwned(curTruck) == 1){
          price.text = "Owned";
        }else{
          price.text = (GetTruckPrice(curTruck)).ToString();
        }
        gears.text=("16");
        weight.text=("7200");
        horsepower.text=("540");
      }else if(curTruck==10){
        truck_name.text=("Hiven Grill");
        gears.text=("18");
        weight.text=("7900");
        horsepower.text=("600");
        if(Level.GetTruckOwned(curTruck) == 1){
          price.text = "Owned";
        }else{
          price.text = (GetTruckPrice(curTruck)).ToString();
        }
      }else if(curTruck==11){
        truck_name.text=("Vivento 99");
        gears.text=("18");
        weight.text=("9200");
        horsepower.text=("700");
        if(Level.GetTruckOwned(curTruck) == 1){
          price.text = "Owned";
        }else{
          price.text = (GetTruckPrice(curTruck)).ToString();
        }
      }else if(curTruck==12){
        truck_name.text=("Mek Convoy");
        gears.text=("16");
        weight.text=("7900");
        horsepower.text=("590");
        if(Level.GetTruckOwned(curTruck) == 1){
          price.text = "Owned";
        }else{
          price.text = (GetTruckPrice(curTruck)).ToString();
        }
      }else if(curTruck==13){
        truck_name.text=("Wispel Fan");
        gears.text=("18");
        weight.text=("9500");
        horsepower.text=("700");
        if(Level.GetTruckOwned(curTruck) == 1){
          price.text = "Owned";
        }else{
          price.text = (GetTruckPrice(curTruck)).ToString();
        }
      }else if(curTruck==14){
        truck_name.text=("Wenter 8x8");
        gears.text=("18");
        weight.text=("12500");
        horsepower.text=("1000");
        if(Level.GetTruckOwned(curTruck) == 1){
          price.text = "Owned";
        }else{
          price.text = (GetTruckPrice(curTruck)).ToString();
        }
      }
    }

    /// <summary>
    /// Looks up the price of truck t in a fixed table. The driven truck is free, and any t outside
    /// 0 to 14 falls through with p still 0. For example, t = 14 gives 450000 unless 14 is the
    /// driven truck.
    /// </summary>
    public int GetTruckPrice(int t){
      int p = 0;

      // Checked before the table, so the driven truck costs 0 even when its ownership flag is not
      // set.
      if(t==Level.GetTruck()){
        return 0;
      }

      if(t==0){
        p = 100000;
      }else if(t==1){
        p = 90000;
      }else if(t==2){
        p = 120000;
      }else if(t==3){
        p = 180000;
      }else if(t==4){
        p = 160000;
      }else if(t==5){
        p = 250000;
      }else if(t==6){
        p = 220000;
      }else if(t==7){
        p = 80000;
      }else if(t==8){
        p = 140000;
      }else if(t==9){
        p = 180000;
      }else if(t==10){
        p = 200000;
      }else if(t==11){
        p = 300000;
      }else if(t==12){
        p = 190000;
      }else if(t==13){
        p = 240000;
      }else if(t==14){
        p = 450000;
      }

      return p;
    }

    /// <summary>
    /// Buys the browsed truck, or takes it free when owned, and drives it from now on; the truck left
    /// stays owned. With too little money NotEnoughPanel shows and nothing changes.
    /// </summary>
    public void BuyTruck(){
      // Example: with 150000 money, an unowned truck 8 costs 140000 and leaves 10000. For an owned
      // truck p is forced to 0.
      int p = GetTruckPrice(curTruck);
      if(Level.GetTruckOwned(curTruck) == 1){
        p = 0;
      }
      // The check comes before anything is written, so a failed purchase leaves money, ownership
      // and the driven truck untouched.
      if(p > Level.GetMoney()){
        NotEnoughPanel.SetActive(true);
        return;
      }
      // A free switch (owned or driven truck) neither touches money nor unlocks an achievement.
      if(p > 0){
        Level.SetMoney(Level.GetMoney() - p);
        UnlockTruckAchievement(curTruck);
      }
      // Must run before SetTruck, while GetTruck still returns the old index.
      Level.SetTruckOwned(Level.GetTruck(), 1);
      Level.SetTruckOwned(curTruck, 1);
      Level.SetTruck(curTruck);
      // Refreshes both label sets, so the price shows Owned and the info panel shows the new
      // driven truck.
      UpdateStats();
      RefreshInfo();
    }

    /// <summary>
    /// Asks for a sign-in when GPGSUnityPlugin reports none, then unlocks the achievement whose ID
    /// string matches t. Only t from 1 to 13 has an achievement, so buying truck 0 or 14 unlocks
    /// nothing.
    /// </summary>
    public void UnlockTruckAchievement(int t){
      if (!GPGSUnityPlugin.IsSignedIn ()) {
        GPGSUnityPlugin.BeginUserInitiatedSignIn ();
      }
      if(t==1){
        GPGSUnityPlugin.UnlockAchievement ("ACHIEVEMENT_ID_TRUCK_1");
      }if(t==2){
        GPGSUnityPlugin.UnlockAchievement ("ACHIEVEMENT_ID_TRUCK_2");
      }if(t==3){
        GPGSUnityPlugin.UnlockAchievement ("ACHIEVEMENT_ID_TRUCK_3");
      }if(t==4){
        GPGSUnityPlugin.UnlockAchievement ("ACHIEVEMENT_ID_TRUCK_4");
      }else if(t==5){
        GPGSUnityPlugin.UnlockAchievement ("ACHIEVEMENT_ID_TRUCK_5");
      }if(t==6){
        GPGSUnityPlugin.UnlockAchievement ("ACHIEVEMENT_ID_TRUCK_6");
      }if(t==7){
        GPGSUnityPlugin.UnlockAchievement ("ACHIEVEMENT_ID_TRUCK_7");
      }if(t==8){
        GPGSUnityPlugin.UnlockAchievement ("ACHIEVEMENT_ID_TRUCK_8");
      }if(t==9){
        GPGSUnityPlugin.UnlockAchievement ("ACHIEVEMENT_ID_TRUCK_9");
      }if(t==10){
        GPGSUnityPlugin.UnlockAchievement ("ACHIEVEMENT_ID_TRUCK_10");
      }if(t==11){
        GPGSUnityPlugin.UnlockAchievement ("ACHIEVEMENT_ID_TRUCK_11");
      }if(t==12){
        GPGSUnityPlugin.UnlockAchievement ("ACHIEVEMENT_ID_TRUCK_12");
      }if(t==13){
        GPGSUnityPlugin.UnlockAchievement ("ACHIEVEMENT_ID_TRUCK_13");
      }
    }
}
