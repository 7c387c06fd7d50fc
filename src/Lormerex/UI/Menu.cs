/*
 * Menu is a UI panel component that carries a serializable GuiView; MenuView adds nothing to
 * GuiView.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using RSG;
using Lormerex.Core;
using Lormerex.UI.Evt;

namespace Lormerex.UI
{
	[AddComponentMenu ("Lormerex/UI/Menu")]
	public class Menu : UIPanel {

		public GuiView view = new GuiView();

	}

	[Serializable]
	public class MenuView : GuiView{
	}

}
