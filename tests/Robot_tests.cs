using UnityEngine;
using Xunit;

public class Robot_tests : Scene_test {

	RobotAnimController robot => composant<RobotAnimController>("Robot");
	string clip => composant<Animation>("Robot").clip;

	[Fact]
	public void emotes_numeros_et_mouvements_jouent_leur_clip_et_le_robot_pilote_s_envoie(){
		robot.Jouer_Animation("wave", 12);
		Assert.Equal("wave", clip);
		Assert.True(robot.anim_externe);
		Assert.True(GameServer.LastTransforms.ContainsKey("LocalPlayer"));
		Assert.False(GameServer.LastTransforms.ContainsKey("Robot"));

		robot.setdriver_robot(true);
		robot.Jouer_Animation("dance1", 3);
		Assert.Equal("dance1", clip);
		Assert.Equal(10, robot.no_current_anim_mvnt);
		Assert.True(GameServer.LastTransforms.ContainsKey("Robot"));

		robot.walk(0.2f);
		Assert.Equal("walk", clip);
		robot.walk(0.4f);
		Assert.Equal("run", clip);
		robot.Play_Animation(7);
		Assert.Equal("swim", clip);
	}

	[Fact]
	public void chaque_numero_joue_le_clip_dont_le_nom_redonne_ce_numero(){
		robot.setdriver_robot(true);

		for (int no = 1 ; no <= 19 ; no++){
			robot.Play_Animation(no);
			Assert.Equal(clip, robot.current_anim);
			Assert.Equal(no, robot.no_current_anim_mvnt);
		}
	}

}
