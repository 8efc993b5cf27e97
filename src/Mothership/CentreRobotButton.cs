using Svelto.Command;
using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// Centres the robot when clicked.
	/// </summary>
	class CentreRobotButton : MonoBehaviour
	{
		[Inject] internal ICommandFactory commandFactory { private get; set; }

		/// <summary>
		/// NGUI sends OnClick by message when this object is clicked.
		/// </summary>
		void OnClick()
		{
			commandFactory.Build<CubeRotateCommand>().Execute();
		}
	}
}
