using UnityEngine;

public class StarParticle : BaseParticle
{
	public override bool update ()
	{
		// Damps velocity by 4% per update while the speed is above √8, about 2.83.
		if (vX*vX+vY*vY > 8) {
			vX *= 0.96f;
			vY *= 0.96f;
		}
		return base.update();
	}
	

}
