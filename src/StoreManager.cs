/*
 * Asks the billing service for a product by index and, only on a paid answer, adds that index's
 * cash to the saved total.
 */
using UnityEngine;

public class StoreManager : MonoBehaviour
{
	//
	// Variables
	//
	[Tooltip( "Store product identifiers, by item index." )]
	public string[] ProductIds;
	[Tooltip( "Cash each product gives, by item index." )]
	public int[] ProductCash;
	
	public static StoreManager Instance;
	
	//
	// MonoBehavior
	//
	void Awake()
	{
		Instance = this;
	}
	
	//
	// Methods
	//
	public void Buy( int index )
	{
		Billing.Purchase( ProductIds[ index ], paid =>
		{
			// Only a paid purchase adds cash.
			if( paid )
			{
				// ProductCash is read by the same index as ProductIds, so the two arrays must stay
				// the same length.
				PlayerPrefs.SetInt( PlayerPrefsKeys.Cash, PlayerPrefs.GetInt( PlayerPrefsKeys.Cash, 0 ) + ProductCash[ index ] );
				PlayerPrefs.Save();
			}
		} );
	}
}
