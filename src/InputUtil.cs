/*
 * Sums each plain turn axis with its _JS counterpart. The scaled pair multiplies only the _JS term
 * by frame time, then everything by 5. The NoScale pair weights the plain axis by a quarter.
 */
using UnityEngine;

public class InputUtil
{
	public static float TurnInputY
	{
		get
		{
			return ( Input.GetAxis( "TurnY" ) + Input.GetAxis( "TurnY_JS" ) * Time.deltaTime * 50.0f ) * 5.0f;
		}
	}

	public static float TurnInputX
	{
		get
		{
			return ( Input.GetAxis( "TurnX" ) + Input.GetAxis( "TurnX_JS" ) * Time.deltaTime * 100.0f ) * 5.0f;
		}
	}

	public static float TurnInputY_NoScale
	{
		get
		{
			return Input.GetAxis( "TurnY" ) * 0.25f + Input.GetAxis( "TurnY_JS" );
		}
	}
	
	public static float TurnInputX_NoScale
	{
		get
		{
			return Input.GetAxis( "TurnX" ) * 0.25f + Input.GetAxis( "TurnX_JS" );
		}
	}

}
