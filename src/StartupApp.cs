/*
 * Extends the atlas update command: once the base Execute has run, it passes the inherited atlas
 * and overlay textures and rects to LoadingService.aanb. Both services come from injection and
 * must be set before Execute.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using DG.Tweening;
using System.Diagnostics;
using Svelto.IoC;

internal sealed class StartupApp : UpdateAtlasCommand
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ConfigurationService configurationService;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ArenaBuildStateBase loadingService;

	public StartupApp()
	{
	}

	[Inject]
	internal ConfigurationService ConfigurationService
	{
		private get
		{
			return configurationService;
		}

		set
		{
			configurationService = value;
		}
	}

	[Inject]
	internal ArenaBuildStateBase LoadingService
	{
		private get
		{
			return loadingService;
		}

		set
		{
			loadingService = value;
		}
	}

	override public void Execute()
	{
		base.Execute();
		LoadingService.aanb(atlasTexture, atlasRects, overlayTexture, overlayRects);
	}
}
