/*
 * Wraps a private Cannon_rushModelImpl, created along with the model, and forwards lookups by
 * integer id and the all-rows request to it unchanged.
 */
using LocalModels.Bean;
using LocalModels.ModelImpl;
using LitJson;
using UnityEngine;
using System.Collections.Generic;

namespace LocalModels.Model {
    public class Cannon_rushModel {

        private Cannon_rushModelImpl modelImpl = new Cannon_rushModelImpl();

        public Cannon_rush GetElementById(int id) {
            return modelImpl.GetElementById(id);
        }

        public IList<Cannon_rush> GetAllElements() {
            return modelImpl.GetAllElement();
        }

    }
}
