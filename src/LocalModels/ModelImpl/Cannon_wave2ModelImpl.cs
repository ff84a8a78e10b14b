/*
 * Gives LocalModel a fresh Cannon_wave2 as its bean builder and keys each Cannon_wave2 row by its
 * ID field as an Int32.
 */
using LocalModels.Bean;
using DataModel;
using System;
using UnityEngine;

namespace LocalModels.ModelImpl {
    public class Cannon_wave2ModelImpl : LocalModel<Cannon_wave2, Int32> {
        protected override BeanBuilder GetBuilder() {
            return new Cannon_wave2();
        }
        protected override int GetBeanKey(Cannon_wave2 bean) {
            return bean.ID;
        }
    }

}
