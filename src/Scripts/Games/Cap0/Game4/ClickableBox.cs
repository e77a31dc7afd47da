/*
 * Box target for the equation matching game. Selection, CanClick and Result come from
 * AbstractClickableTarget, and the overrides only call the base. ShowApple toggles a child apple
 * that marks the box as matched.
 */
using EduUtils.Events;
using UnityEngine;

namespace Scripts.Games.Cap0.Game4
{
    public class ClickableBox : AbstractClickableTarget
    {
        [SerializeField]
        private GameObject apple;

        public void ShowApple(bool show)
        {
            apple.SetActive(show);
        }

        //----------------------------------------------------------

		public override int Result { get => base.Result; set => base.Result = value; }


		//----------------------------------------------------------

        public override void Select()
        {
            base.Select();
        }

        //----------------------------------------------------------

        public override void Unselect()
        {
            base.Unselect();
        }
	}
}
