/*
 * A slider widget: changeValue clamps into min..max and resizes the gauge in proportion. Unless
 * silent, it also calls the FPI method named by changeFunction, looked up by reflection in init,
 * passing the slider itself.
 */
using UnityEngine;
using System;
using System.Reflection;

public class Slider : UI {
	
	tk2dSlicedSprite meter;
	float fullMeterWidth;
	
	[SerializeField]
	private float min = 0;
	[NonSerialized]
	public float value;

	public string changeFunction;

	MethodInfo SF;
	FPI fpi;
	
	/// <summary>
	/// Example: with min 0 and max 1, a step of 0.1 from 0.95 clamps to 1, giving percent 1 and a
	/// full gauge.
	/// </summary>
	public void changeValue(float val,bool silent = true) {
		value = val = Mathf.Clamp(val,min,max);
		percent = (val-min)/(max-min);
		changeMeterFullness(percent);
		if (!silent) {
			SF.Invoke(fpi,new object[]{this});
		}
	}
	
	public float percent = 1;
	
	[SerializeField]
	private float max = 1;
	
	private void Horizontal(int val) {

			
		if (selected ) {
			// Keyboard steps move the value by a tenth of its range.
			changeValue(value + val*0.1f*(max-min),false);
		}
	}	
	
	public bool selected;
	private void highlight(){Debug.Log("highlight " + name);selected = true;}
	private void highlightInstant(){Debug.Log("highlight " + name);selected = true;}
	private void unhighlight(){selected = false;}
	private void unhighlightInstant(){selected = false;}
	
	private void changeMeterFullness(float val) {
		Vector2 dimensions = meter.dimensions;
		dimensions.x = fullMeterWidth*(val);
		// Even at 0 the gauge stays at least 5 units wide.
		if (dimensions.x < 5) {
			dimensions.x = 5;
		}
		meter.dimensions = dimensions;
	}
	
	public override void init() {
		base.init();
		meter = transform.FindChild("gauge").GetComponent<tk2dSlicedSprite>();
		// The gauge's width at init is taken as full, so the gauge must be at full size when init
		// runs.
		fullMeterWidth = meter.dimensions.x;
		fpi = FPI.instance;
		SF = fpi.GetType().GetMethod(changeFunction);


	}
	

	
}
