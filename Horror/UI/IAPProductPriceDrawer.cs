/*
 * Shows a store product's price in a text field and redraws when the product reports a change. A
 * product can be given directly or by id. By id, IAPManager looks it up and an unknown id throws.
 */
using Horror.Billing;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Horror.UI
{
    [System.Serializable]
    public class IAPProductPriceDrawer : Drawer<IProduct>
    {
        [SerializeField] TMP_Text _text;

        #region Event handlers
        protected override void OnRegisterTarget(IProduct target)
        {
            base.OnRegisterTarget(target);

            // SetTarget assigns Target before this hook runs, so Target is the product being
            // registered here; a null product is skipped.
            if (Target == null)
                return;

            target.onChange += Redraw;
        }

        protected override void OnUnregisterTarget(IProduct target)
        {
            base.OnUnregisterTarget(target);

            if (Target == null)
                return;

            target.onChange -= Redraw;
        }
        #endregion

        #region Redraw

        protected override void RedrawCore()
        {
            // No target and an empty price both show empty text.
            _text.text = Target == null || string.IsNullOrEmpty(Target.price) ? string.Empty : Target.price;
        }

        public void SetTarget(string productId)
        {
            var product = IAPManager.GetProduct(productId);

            if (product == null)
                throw new NullReferenceException("product");

            base.SetTarget(product);
        }
        #endregion
    }

}
