/*
 * Gives LocalModel a fresh Cannon_wave as its bean builder and keys each Cannon_wave row by its ID
 * field as an Int32.
 */
using LocalModels.Bean;
using DataModel;
using System;
using UnityEngine;

namespace LocalModels.ModelImpl {
    public class Cannon_waveModelImpl : LocalModel<Cannon_wave, Int32> {
        protected override BeanBuilder GetBuilder() {
            return new Cannon_wave();
        }
        protected override int GetBeanKey(Cannon_wave bean) {
            return bean.ID;
        }
    }

}
