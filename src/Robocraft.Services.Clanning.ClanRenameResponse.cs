using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
