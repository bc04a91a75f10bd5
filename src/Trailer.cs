/*
 * Runs one trailer's delivery job. Initiate rolls a destination city, dock and payout and fills
 * the floating info panel, while Initiate2 reloads the payout figures from Level instead. Attach
 * copies the job into Level when no job is active. LateUpdate turns the panel toward the camera.
 * Once OnTriggerEnter has seen an "Unload" collider, LateUpdate also checks each frame whether the
 * trailer's check box is fully inside it, and if so it pays out, clears the job, saves and
 * destroys both objects. Static helpers map city numbers to docks and display names.
 */
using UnityEngine;

public class Trailer : MonoBehaviour {

	public GameObject trailer; // the place where the trailer is
	public int damage = 100;
	public int money = 1000;
	public int cancelJobCost = 1000;
	

	// WHEELS
	public Transform feet;
	// LIGHTS
	public VehicleLight blinkerL;
	public VehicleLight blinkerR;
	public VehicleLight stop1;
	public VehicleLight stop2;
	public VehicleLight reverse1;
	public VehicleLight reverse2;

	// UNLOAD
	public Collider unloadCheckCol;
	Collider unloadPoint;

	// Cargo
	public GameObject shadow;
	public bool checkInsideUnload = false;
	public int trailerID;

	public int destination_city;
	public int destination_dockID;
	public string gameObjectName;


	// INFO PANEL
	public Transform cam; // depends on controller settings
	public Transform infoPanel;
	public TextMesh txtValue;
	public TextMesh txtDest;



    // trailerID:
    // 0 tanker oil wagon
    // 1 three tank wagon
    // 2 sport car carrier
    // 3 grain wagon
    // 4 fruit reefer
    // 5 chemicals
    // 6 farming barn
    // 7 4x frontloader wagon
    // 8 mixers + loaders
    // 9 cement cargo
    // 10 demolition machines
    // 11 livestock (horses)
    // 12 boat
    // 13 carnival
    // 14 container

    public void Attach() { // called when trailer is attached in the trailer yard
        // Sets the feet's X rotation to 75 degrees and keeps Y and Z; TrafficAttach does the same.
        feet.eulerAngles = new Vector3(75f, feet.eulerAngles.y, feet.eulerAngles.z);
		// Once the panel is destroyed, the null check in LateUpdate stops the facing code.
		Destroy(infoPanel.gameObject);

		// A job is recorded only when Level holds "none", which is what a finished delivery
		// writes, so attaching during an active job leaves the stored job alone.
		if (Level.GetTrailerID() == "none" ) {
			// With the fallback "trailer8a", GetTrailerName gets no "(Clone)" match and returns
			// "Trailer".
			if (gameObjectName == string.Empty) {
				gameObjectName="trailer8a";
			}
        	// The stored ID is the shortened spawn name, while SetTrailerName below gets a display
        	// name looked up from the full object name.
        	Level.SetTrailerID (GetTrailerSpawnName (gameObjectName));
			Level.SetDestCity(destination_city);
			Level.SetDestDock(destination_dockID);
			Level.SetJobValue(money);
			Level.SetCancelJob(cancelJobCost);
			Level.SetTrailerName(GetTrailerName(gameObjectName));
		}
    }

    public void TrafficAttach() {
        feet.eulerAngles = new Vector3(75f, feet.eulerAngles.y, feet.eulerAngles.z);
        Destroy(infoPanel.gameObject);
        // Traffic trailers also lose their shadow and never touch Level's job state.
        Destroy(shadow);
    }

	public void Initiate(int currCity, Transform c) {
		cam = c;
		destination_city = GetDestCity (currCity);
		destination_dockID = GetCityDock(destination_city);
		// The integer Range excludes its maximum, so the payout is 10000 to 17999, and cancelling
		// costs 800 more: 12000 gives 12800.
		money = Random.Range (10000, 18000);
		cancelJobCost = money + 800;
		// The parent's name is what Attach later passes to GetTrailerSpawnName and GetTrailerName.
		gameObjectName = this.transform.parent.gameObject.name;
		txtValue.text = "Value: " + money.ToString();
		txtDest.text = GetMapName(destination_city);
	}

	/// <summary>
	/// Restores the payout and cancel cost from Level rather than rolling them; the destination and
	/// the panel text are not set here.
	/// </summary>
	public void Initiate2() {
		gameObjectName = this.transform.parent.gameObject.name;
		money = Level.GetJobValue();
		cancelJobCost = Level.GetCancelJob();
	}

	void OnTriggerEnter(Collider col) {
		// Only colliders tagged "Unload" count, and the most recent one replaces any earlier one.
		if (col.tag == "Unload") {
			Debug.Log("Checking");
			unloadPoint = col;
			checkInsideUnload = true;
		}
	}

	void LateUpdate() {
		if (infoPanel != null && cam != null) {
			// Camera-to-Sign Vector:
			Vector3 camSignVec = cam.transform.position - infoPanel.position;
			// Neutralize the vector:
			camSignVec.x = camSignVec.z = 0.0f;
			
			infoPanel.LookAt(cam.position - camSignVec);
		}

		// UNLOAD
		if (checkInsideUnload == true) {
			// The min and max corners both lying inside an axis-aligned box means the whole check
			// box is inside it.
			if (unloadPoint.bounds.Contains(unloadCheckCol.bounds.min)) {
				if (unloadPoint.bounds.Contains(unloadCheckCol.bounds.max)) {
					GameObject.Find("Main").GetComponent<Popup>().Go("Congratulations!\nJob Complete!\n+"+money+"$", 1);
					// Pays the job value, then resets the job fields; the "none" ID lets the next
					// Attach record a new job.
					Level.SetMoney(Level.GetMoney() + money);
					Level.SetTrailerID("none");
					Level.SetCancelJob(0);
					Level.SetJobValue(0);
					Level.SetDestCity(0);
					Level.SetDestDock(0);

					CarMain cm = GameObject.Find("Main").GetComponent<CarMain>();
					cm.DetachTrailer();
					cm.SaveGame();
					
					Destroy (this.transform.parent.gameObject); // destroy trailer (shadow, infobox)
					Destroy (unloadPoint.gameObject); // destroy collider
				}
			}
		}
	}

	/// <summary>
	/// Rolls 1 to 16 until the roll differs from currCity, then folds 12 and 13 into 23, 14 into 26
	/// and 15 and 16 into 28. A roll of 15 gives 28, so 23 and 28 each come up twice as often as a
	/// single city.
	/// </summary>
	public static int GetDestCity(int currCity) {
		int currCity2 = currCity;
		while ( currCity2 == currCity) {
			currCity2 = Random.Range(1,17);
		}

		if (currCity2 == 12 || currCity2 == 13) {
			currCity2 = 23;
		}

		if (currCity2 == 14) {
			currCity2 = 26;
		}

		if (currCity2 == 15 || currCity2 == 16) {
			currCity2 = 28;
		}

		return currCity2;
	}

	/// <summary>
	/// Names starting "trailer_f" map to the same spawn name Attach falls back to.
	/// </summary>
	public static string GetTrailerSpawnName (string t) {
		// The name needs at least 9 characters, e.g. "trailer3a(Clone)" gives "trailer3a" and
		// "trailer9(Clone)" gives "trailer9".
		if (t.Substring(0,9) == "trailer_f") {
			return "trailer8a";
		} else {
			return t.Substring (0,9).TrimEnd('(');
		}
	}

	/// <summary>
	/// Only full "(Clone)" object names match. Any other string gives "Trailer", and the initial
	/// value is always overwritten.
	/// </summary>
	public static string GetTrailerName (string t) {
		string tn = "Trailer Name";
		switch (t) {
			case "trailer0a(Clone)":
				tn = "Gasoline";
			break;
			case "trailer0b(Clone)":
				tn = "Diesel";
			break;
			case "trailer0c(Clone)":
				tn = "Milk";
			break;
			case "trailer1a(Clone)":
				tn = "Logs";
			break;
			case "trailer2a(Clone)":
				tn = "Sport Cars";
			break;
			case "trailer2b(Clone)":
				tn = "Cars";
			break;
			case "trailer2c(Clone)":
				tn = "Country Cars";
			break;
			case "trailer3a(Clone)":
				tn = "Cereals";
			break;
			case "trailer3b(Clone)":
				tn = "Grain";
			break;
			case "trailer4a(Clone)":
				tn = "Electronics";
			break;
			case "trailer4b(Clone)":
				tn = "Vegetables";
			break;
			case "trailer4c(Clone)":
				tn = "Wine";
			break;
			case "trailer5a(Clone)":
				tn = "Chemicals";
			break;
			case "trailer6a(Clone)":
				tn = "Farm";
			break;
			case "trailer7a(Clone)":
				tn = "Combine";
			break;
			case "trailer7b(Clone)":
				tn = "Excavator";
			break;
			case "trailer8a(Clone)":
				tn = "Double Soda";
			break;
			case "trailer9(Clone)":
				tn = "Cement";
			break;
			case "trailer10(Clone)":
				tn = "Hooper";
			break;
			case "trailer11(Clone)":
				tn = "Horses";
			break;
			case "trailer12(Clone)":
				tn = "Boat";
			break;
			case "trailer13(Clone)":
				tn = "House on wheel";
			break;
			default: 
				tn = "Trailer";
			break;
		}
		return tn;
	}

// DOCK ID 0 for single docks, 0 or 1 for multiple unload places

	public static int GetCityDock (int city) {
		// Each city that GetDestCity can return gets 0 or 1, because the maximum is excluded, and
		// every other number gets 0. The initial 1 is never returned.
		int dockID = 1;
		switch (city) {
			// USA
			case 1:
				dockID = Random.Range(0,2);
			break;
			case 2:
				dockID = Random.Range(0,2);
			break;
			case 3:
				dockID = Random.Range(0,2);
			break;
			case 4:
				dockID = Random.Range(0,2);
			break;
			case 5:
				dockID = Random.Range(0,2);
			break;
			case 6:
				dockID = Random.Range(0,2);
			break;
			case 7:
				dockID = Random.Range(0,2);
			break;
			case 8:
				dockID = Random.Range(0,2);
			break;
			case 9:
				dockID = Random.Range(0,2);
			break;
			case 10:
				dockID = Random.Range(0,2);
			break;
			case 11:
				dockID = Random.Range(0,2);
			break;
			// MEXICO
			case 23:
				dockID = Random.Range(0,2);
			break;
			// CANADA
			case 26:
				dockID = Random.Range(0,2);
			break;
			case 28:
				dockID = Random.Range(0,2);
			break;
			default:
				dockID = 0;
			break;
		}
		
		return dockID;
	}

	/// <summary>
	/// Covers the same city numbers as GetCityDock, and any unknown number falls back to case 1's
	/// name.
	/// </summary>
	public static string GetMapName (int m) {
		string s = string.Empty;
		switch (m) {
			// USA
			case 1:
				s = "Bismarck";
			break;
			case 2:
				s = "Chicago";
			break;
			case 3:
				s = "Denver";
			break;
			case 4:
				s = "Los Angeles";
			break;
			case 5:
				s = "Memphis";
			break;
			case 6:
				s = "Miami";
			break;
			case 7:
				s = "New York";
			break;
			case 8:
				s = "San Francisco";
			break;
			case 9:
				s = "San Antonio";
			break;
			case 10:
				s = "Seattle";
			break;
			case 11:
				s = "Washington";
			break;
			// MEXICO
			case 23:
				s = "Mexico City";
			break;
			// CANADA
			case 26:
				s = "Vancouver";
			break;
			case 28:
				s = "Winnipeg";
			break;
			default:
				s = "Bismarck";
			break;
		}
		
		return s;
	}



}
