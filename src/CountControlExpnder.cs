/*
 * Shows an integer as _count digit Text fields and lets up/down buttons step one digit at a time.
 * Values above valueLimit are capped, and each change is reported through _callback. SetInit and
 * SetLimit store a value and redraw. OnUpDown splits value into digits with GetNumberParse,
 * changes one digit, rebuilds the number with SetNumberParse, clamps it and redraws.
 */
using UnityEngine;
using UnityEngine.UI;
public class CountControlExpnder : ComponentsBase {

  [SerializeField]
  [SetComponent("value{0}", 8)]
  Text[] _number;

  public int valueLimit;
  public int value;
  [SerializeField]
  int _count = 4;

  [SerializeField]
  CountControlEvent _callback;
  [System.Serializable]
    public class CountControlEvent : UnityEngine.Events.UnityEvent < int  >
    {
    }

  // Use this for initialization
  void Start () {
  }
	
  // Update is called once per frame
  void Update () {
	
  }

  public void SetInit(int n)
  {
    value = n;
    UpdateDraw();
  }
  public void SetLimit(int n)
  {
    valueLimit = n;
    UpdateDraw();

  }
  void UpdateDraw()
  {
    var digits = GetNumberParse(value,_count);
    for(int i=0 ; i<_count; i++)
    {
      // Empty slots are skipped, so fewer Text fields than _count can be wired.
      if(_number[i]!=null)
      {
	if(i==0)
	{
	  _number[i].color = (( digits[i] == 0 && value == 0 )?Color.gray:Color.white);
	}else{
	  // Leading zeros are drawn grey, e.g. value 42 with i = 2: the digit is 0 and 42 < 100, so it
	  // turns grey, while the ones digit turns grey only when value is 0.
	  _number[i].color = (( digits[i] == 0 && value < System.Math.Pow(10,i) )?Color.gray:Color.white);
	}
	_number[i].text = digits[i].ToString();
      }
    }
  }
  public void OnUpDown(CoreSystem.coreButtonEventData e)
  {
    // buttonIndex encodes digit and direction: +3 steps the hundreds up, -1 steps the ones down;
    // zero would give digit = -1.
    int digit = System.Math.Abs(e.buttonIndex)-1;
    var digits = GetNumberParse(value,_count);
    digits[digit] += (e.buttonIndex>0)?1:-1;
    for(int i=0 ; i<_count; i++)
    {
      // Digits wrap within 0..9 without carrying, so stepping the ones up from 9 gives 0 and
      // leaves the tens unchanged.
      digits[i] = (digits[i] < 0)?9:digits[i];
      digits[i] = (digits[i] > 9)?0:digits[i];
    } 
    value = SetNumberParse(digits);

    // Only the upper bound is clamped: 950 with a valueLimit of 500 becomes 500.
    value = ( value > valueLimit ) ? valueLimit : value;


    UpdateDraw();
    if(_callback!=null)
      _callback.Invoke(value);
  }
}
