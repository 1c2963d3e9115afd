using UnityEngine;
using System;

public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute (Type type){}
}
/// <summary>
/// Base press behaviour: grows and swaps sprite while held, restores on release, and in on/off mode
/// flips isOnOff on release.
/// </summary>
public class CustomButton : MonoBehaviour {
	private SpriteRenderer render;//biến để khởi tạo sprite render
	private Sprite spriteNormal; //biến lưu sprite normal
	public Sprite spriteActive;//sprite khi click vào
	private Vector2 scaleActive;//độ lớn scale khi active vào
	private Vector2 scaleDefault;//độ lớn scale default
	public Vector2 scaleActive_ = new Vector2(0.1f,0.1f);//hệ số scale khi active
	public bool onOff; // biến đnahs dấu button có dạng on/off. mặc định là button bình thường
	public Sprite spriteOff ;//sprite của button ở trạng thái off khi dạng button này là on off
	public Sprite spriteOffActive;//sprite của button ở trạng thái off, trong khi click khi dạng button này là on off
	public bool isOnOff = true;//biến check xem button đang ở trạng thái on hay off nếu là button dạng on/off.
	
	public int orderClick ;//thứ tự click
	/// <summary>
	/// Static, so shared by every button: only buttons whose orderClick equals it accept clicks.
	/// </summary>
	public static int currentOrderClick = 0; //thứ tự click được lưu tai
	/// <summary>
	/// -1 leaves the shared click order unchanged on release.
	/// </summary>
	public int orderClickChange = -1;//giá trị thay đổi thứ tự click đi
	public int currentOrderClickShow; //biến tạm hiện thị runtime trên inspector
	
	public virtual void Start () {
		 scaleDefault = transform.localScale; 
		 // Example: scale (1,1) plus (0.1,0.1) gives (1.1,1.1) while pressed.
		 scaleActive = scaleDefault + scaleActive_;
		 render = GetComponent<SpriteRenderer>();//khởi tạo sprite render
		 // Read before the off sprite is applied, so it always holds the on sprite.
		 spriteNormal = render.sprite;
		 if(onOff){
			 if(isOnOff == false){
				 render.sprite = spriteOff;
			 }else{
				 render.sprite = spriteNormal;
			 }
		 } 
	}
	public virtual void Update(){
		currentOrderClickShow = currentOrderClick;
		// Disabling the collider stops mouse events, so buttons outside the current order cannot
		// be clicked.
		if(collider2D){
			if(orderClick != currentOrderClick){
				collider2D.enabled = false;
			}else{
				collider2D.enabled = true;
			}
		}
	}
	public virtual void OnMouseDown(){
		transform.localScale = scaleActive;//set kích thước scaleActive
		if(onOff){
			if((isOnOff && spriteActive != null) ){//chế độ on/off. và đang mở và sprite Active khác null
				render.sprite = spriteActive;
			}else if(!isOnOff && spriteOffActive != null ){//chế độ on/off. và đang tắt và sprite offActive khác null
				render.sprite = spriteOffActive;
			}else if(!isOnOff && spriteOffActive == null  && spriteActive != null  ){
				render.sprite = spriteActive;// giống active off như lúc không click
			}
		}else if(spriteActive != null ){//dang trạng thái button bình thường và spriteActive khác null
			render.sprite = spriteActive;
		}
		if(audio != null){
				 audio.Play();
			 }
	}
	public virtual void OnMouseUp(){
		
		transform.localScale = scaleDefault;
		if(onOff){
			// The state flips on release, before complete(), so complete() sees the new value.
			isOnOff = !isOnOff;
			if(!isOnOff && spriteOff != null){
				render.sprite = spriteOff;
			}else if(isOnOff){
				render.sprite = spriteNormal;
			}else if(!isOnOff && spriteOff == null){
					render.sprite = spriteNormal;
			}
			
		}else{
				render.sprite = spriteNormal;
		}
		if(orderClickChange != -1){
			// The order changes before complete() runs.
			currentOrderClick = orderClickChange;
		}
		complete();
	}
	//hầm được gọi sau thao tác
	public virtual void complete(){
		
	}
}
