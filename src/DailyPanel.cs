/*
 * Lays out one row per pair of daily entries by cloning a template button, re-runs each row's
 * Setup on re-enable and hides the tooltip on disable.
 */
using UnityEngine;
using UnityEngine.UI;


public class DailyPanel : MBehaviour {


    public DailyButt button;
	
	
	
	private DailyButt[] buttons;





    private int start;
    private int    buttonCount;
    private bool initialized;


    public float rowHeight = 107f;




    private void Start() {
        buttonCount = NewAtvice.Daily.Length;

        if (buttons == null){
            buttons = new DailyButt[ buttonCount ];
        } else if (buttons.Length < buttonCount){
            System.Array.Resize(ref buttons, buttonCount);
        }
		
		
		// Row i shows entry i*2, so with 6 entries rows 0 to 2 show entries 0, 2 and 4, and an odd
		// last entry gets no row.
		for(int i = 0; i < buttonCount / 2;i++){
			if( i == 0 ){
				
				buttons[0] = button;
				buttons[0].Setup(0);
				
			}else{
			    buttons[i] = Object.Instantiate( button );
				buttons[i].transform.parent = button.transform.parent;
				buttons[i].transform.localScale = button.transform.localScale;
				
				// Each clone sits one rowHeight below the previous row, so with the default of
				// 107, row 2 is 214 units below the template.
				buttons[i].transform.localPosition = button.transform.localPosition + Vector3.up * rowHeight * -i;
				
				buttons[i].Setup( ( i * 2 )  % buttonCount );
			}
			
			
		}
		
		initialized = true;

    }
	
	private void Refresh(){
		
		for(int i = 0; i < buttonCount / 2;i++){
            buttons[i].Setup( ( i * 2 )  % buttonCount );
			
		}
		
	}





    private void OnDisable() {
        UITooltip.Hide();
    }
	
	private void OnEnable(){
	  // Skips Refresh until Start has filled the array.
	  if(initialized){
	    Refresh();	  
	  }
	}
}
