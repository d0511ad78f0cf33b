#!/usr/bin/env python3
"""Writes the character data: Caracteres/<NAME>.jpcharBin, PALETAS/<NAME>.jppal and the one-colour
images Content/Imagenes/<NAME>_*.png. Run from anywhere: python3 Caracteres/make_characters.py
Layout: CharacterInfoClass / SecuenciaDeAnimacion / KeyFrameClassS / LineaS / HitPointS readers.
Enum numbers come from src/ids.cs, src/idl.cs, src/idh.cs (position in the file, from 0)."""
import math, os, re, struct, zlib

ROOT = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))


def enum(name):
    body = open(os.path.join(ROOT, 'src', name + '.cs')).read()
    body = re.sub(r'//[^\n]*', '', body).split('{')[2].split('}')[0]
    return {n: i for i, n in enumerate(re.findall(r'\w+', body))}


IDS, IDL, IDH = enum('ids'), enum('idl'), enum('idh')
IMG = 8  # every image is IMG x IMG pixels; lines scale the sprite to their length and thickness

# ---------------------------------------------------------------- stick figures
# Pose angles in degrees, screen style (0 = front, 90 = down, 270 = up), drawn facing right.
# t torso (hip to neck), af/ab front/back arm, lf/lb front/back leg, w weapon (BILLY's club).
BASE = dict(t=270, af=100, ab=80, lf=85, lb=95)
RANGES = dict(t=270, af=45, ab=45, lf=90, lb=90, w=0, head=0)  # each angle is kept within centre +-180


def table(text, base=()):
    """Pose rows 'name t af ab lf lb w' in degrees; '.' or a missing column keeps BASE."""
    out = dict(base)
    for row in text.strip().split('\n'):
        name, *v = row.split()
        out[name] = {c: int(x) for c, x in zip(('t', 'af', 'ab', 'lf', 'lb', 'w'), v) if x != '.'}
    return out


POSES = table('''
stand
stand2       272  105   75
walk1          .  115   65   65  115
walk2          .   65  115  115   65
claw1        290    0   60
claw2        295   50   -5
wclaw1       290    0   60   65  115
wclaw2       295   50   -5  115   65
crouchj      280  120  120   45  135
jump         265  -40  -60   70  120
fall           .  -10  190   80  100
hurt_head    250  140  170
hurt_head2   258  130  160
hurt_body    295  120   60
hurt_body2   285  110   70
hurt_chest   245  160  190
hurt_chest2  255  140  170
hurt_legs    280  150   30   60  120
hurt_legs2   275  140   40   75  105
launched     215  -60  200   40   20
falling      200  -90  210   20    0
lying        180  160  200    2   -2
lying2       180  150  190    5    0
getup        230  130  120   30   60
getup2       275  110  100   50  130
split        300   90   90   40  140
split2       310   80  100   30  150
slid         230  180  200   30   50
dizzy1       262  120   60
dizzy2       278   60  120
grabbed      265  -60 -100   70  110
grabbed2     275 -100  -60  110   70
fart0        300   90   90   80  110
fart         320   90   90   80  110
kick0        260   30  180   60
kick         250  150  210  -15   95
throwwind    260   60  210
throwrel     285  100  -50
charge1      330   60  120   65  115
charge2      330  120   60  115   65
flip1        300   30   50   10   30
flip2        220  200  160  -30  -10
''')
# BILLY: club in the front hand (w, default the arm's angle - 20); the cannon stance holds it level (w 0).
BPOSES = table('''
walk1          .   80   65   65  115   60
walk2          .   60  115  115   65   60
jump         265  -30    .   60  120  -60
fall           .   30    .   80  100   30
kick         255  120    .  -10   95  120
idle           .   70  100    .    .   60
idle2        272   72   95    .    .   62
up             .  -60    .    .    .  -85
cidle          .   10  100    .    .    0
cidle2       272   12    .    .    .    2
cup            .  -45    .    .    .  -45
cwalk1         .   10   65   65  115    0
cwalk2         .   10  115  115   65    0
lwalk1         .   70   65   65  115   70
lwalk2         .   70  115  115   65   70
run1         290  140   30   50  130  160
run2         290  130  130  130   50  160
crouch       285   40    .   40  140   20
crouch2      288   42    .   40  140   22
ccrouch      285   10    .   40  140    0
ccrouch2     288   12    .   40  140    2
lowhit       290   20    .   40  140    0
lowhit2      292   40    .   40  140   30
windup       262  200    .    .    . -130
strike       285    0    .   60  115    5
follow       290   50    .   60  115   70
strike2      280  -20    .   60  115  -10
upper        265  -70    .   70  110  -80
upper2       268  -50    .    .    .  -60
cjump        265   10    .   60  120    0
airstrike    290   10    .   60  120   30
roll         320   40    .  -20   10  -20
dive         300   60    .  100  130   80
stab_up      268  -70    .    .    .  -90
stab         300   80    .   70  130   90
shoot        268    5  110    .    .    0
cjshoot      268    5  110   60  120    0
throw0       262   70  200    .    .   60
throw1       260   70  210    .    .   60
throw2       285   70  -30    .    .   60
throwup1       .   70  190    .    .   60
throwup2       .   70  -80    .    .   60
throwb1        .   70  -40    .    .   60
throwb2      260   70  200    .    .   60
slide        230    0    .   10   40   10
grab         285    0   10    .    .    0
carry        268  -60  -70    .    . -100
carrywalk1     .  -60  -70   65  115 -100
carrywalk2     .  -60  -70  115   65 -100
carryjump      .  -60  -70   60  120 -100
carrydive    300  -20  -20   60  120  -30
throwe       290  -10    0    .    .   10
throwe2      295   30   30    .    .   40
hurt         250  130  170    .    .  150
hurt2        258  120  160    .    .  140
backturn     260  190    .    .    .  170
ukwind       262  -80    .    .    . -100
uk           295   20    .    .    .   60
''', POSES)


def wrap(a, centre):
    return (a - centre + 180) % 360 - 180 + centre


def figure(pose, dims, left, weapon):
    """Lines (rig slot -> (x1, y1, x2, y2, deg)) of one pose, the lowest point at y = 0."""
    T, H, A, L, W = dims
    p = dict(BASE, **pose)
    if weapon and 'w' not in p:
        p['w'] = p['af'] - 20
    p['head'] = p['t'] + 90
    d = lambda a, n: (n * math.cos(math.radians(a)), n * math.sin(math.radians(a)))
    neck = d(p['t'], T)
    sh = (neck[0] * .92, neck[1] * .92)
    hc = (neck[0] + d(p['t'], H / 2 + 1)[0], neck[1] + d(p['t'], H / 2 + 1)[1])
    hs = (hc[0] - d(p['head'], H / 2)[0], hc[1] - d(p['head'], H / 2)[1])
    seg = dict(t=((0, 0), p['t'], T), head=(hs, p['head'], H), af=(sh, p['af'], A), ab=(sh, p['ab'], A),
               lf=((0, 0), p['lf'], L), lb=((0, 0), p['lb'], L))
    if weapon:
        hand = (sh[0] + d(p['af'], A)[0], sh[1] + d(p['af'], A)[1])
        seg['w'] = (hand, p['w'], W)
    out = {}
    for k, (s, a, n) in seg.items():
        e = d(a, n)
        a = wrap(a, RANGES[k])
        x1, y1, x2, y2 = s[0], s[1], s[0] + e[0], s[1] + e[1]
        if left:
            x1, x2, a = -x1, -x2, wrap(180 - a, 180 - RANGES[k])
        out[k] = [x1, y1, x2, y2, a]
    low = max(max(v[1], v[3]) for v in out.values())
    return {k: (round(v[0]), round(v[1] - low), round(v[2]), round(v[3] - low), v[4]) for k, v in out.items()}


# ---------------------------------------------------------------- binary writer
def i32(v): return struct.pack('<i', v)
def f64(v): return struct.pack('<d', v)
def bol(v): return b'\x01' if v else b'\x00'


def s7(s):
    b, n, out = s.encode(), len(s.encode()), b''
    while True:
        out += bytes([(n & 0x7f) | (0x80 if n > 0x7f else 0)])
        n >>= 7
        if not n:
            return out + b


def line(idl, x1, y1, x2, y2, deg, th, z, sprite=None):
    """A free (unlinked) line drawing palette sprite number `sprite` stretched over it; None draws nothing."""
    dist = math.hypot(x2 - x1, y2 - y1)
    return (i32(x1) + i32(y1) + i32(x2) + i32(y2) + f64(math.radians(deg)) + f64(dist) + bol(0) + bol(0)
            + i32(0) + i32(IDL[idl]) + bol(1) + bol(0) + i32(0) + i32(IMG // 2) + f64(0) + s7('') + f64(z)
            + i32(0) + i32(0) + i32(sprite is not None) + i32(-1 if sprite is None else sprite) + i32(-1) + f64(dist / IMG) + f64(th / IMG) + bol(0)
            + f64(1) + f64(0) + bol(0) + f64(1) + bol(0) + bol(0) + f64(1) + bol(0))


def hitpoint(idh, idl, ln, frac, diam, delta=0):
    x1, y1, x2, y2, deg = ln[:5]
    dist = frac * math.hypot(x2 - x1, y2 - y1)
    a = math.radians(deg + delta)
    fx, fy = int(x1 + dist * math.cos(a)), int(y1 + dist * math.sin(a))
    return (i32(x1) + i32(y1) + i32(fx) + i32(fy) + f64(a) + f64(dist) + i32(IDL[idl]) + i32(IDH[idh])
            + f64(0) + f64(diam) + f64(math.radians(deg)) + f64(0))


def keyframe(label, fek, lines, hps):
    return (i32(IDS[label]) + i32(fek) + i32(0) + i32(0) + i32(0) + f64(0) + bol(0) + s7('') + i32(0) + bol(0)
            + i32(len(lines)) + b''.join(lines) + i32(len(hps)) + b''.join(hps))


def parse(spec, fek=3):
    """'LABEL:pose/fek! pose ...' -> [(label, pose, fek, attack)]; the last keyframe lasts 1 frame
    unless given, since GetFrame extrapolates it from the one before."""
    toks, out = spec.split(), []
    for n, tok in enumerate(toks):
        m = re.fullmatch(r'(?:(\w+):)?(\w+)(?:/(\d+))?', tok.replace('!', ''))
        out.append((m[1] or 'NINGUNO', m[2], int(m[3] or (1 if n == len(toks) - 1 else fek)), '!' in tok))
    return out


def character(name, palette, seqs, kf_bytes):
    """seqs: {SEQ: spec}; kf_bytes(seq, pose, attack) -> (lines, hitpoints)."""
    body = b''
    for seq, spec in seqs.items():
        kfs = parse(*spec) if isinstance(spec, tuple) else parse(spec)
        total = sum(k[2] for k in kfs)
        body += i32(IDS[seq]) + i32(total) + i32(len(kfs)) + i32(0) + i32(0) + f64(1) + bol(0) + i32(len(kfs))
        body += b''.join(keyframe(lb, f, *kf_bytes(seq, pose, atk)) for lb, pose, f, atk in kfs)
    data = i32(IDS[name]) + s7('') + s7('') + i32(0) + s7(palette) + i32(len(seqs)) + body + i32(0)
    open(os.path.join(ROOT, 'Caracteres', name + '.jpcharBin'), 'wb').write(data)


# ---------------------------------------------------------------- palettes and images
def png(path, rgb):
    raw = b''.join(b'\x00' + bytes(rgb) * IMG for _ in range(IMG))
    chunk = lambda t, d: struct.pack('>I', len(d)) + t + d + struct.pack('>I', zlib.crc32(t + d) & 0xffffffff)
    open(path, 'wb').write(b'\x89PNG\r\n\x1a\n' + chunk(b'IHDR', struct.pack('>IIBBBBB', IMG, IMG, 8, 2, 0, 0, 0))
                           + chunk(b'IDAT', zlib.compress(raw)) + chunk(b'IEND', b''))


def palette(name, images, sprites):
    """images: {IMAGE: rgb} written as PNGs (None: made by another character); sprites: [(SPRITE, IMAGE)].
    Returns sprite name -> index (one counter over the sprite names, in file order)."""
    txt = ['#LISTA_DE_IMAGENES'] + ['nombre=' + i for i in images] + ['#LISTA_DE_SPRITES']
    for s, i in sprites:
        txt += ['nombredesprite=' + s, 'nombredeimagen=' + i, 'sourcex=0', 'sourcey=0',
                'sourcewidth=%d' % IMG, 'sourceheight=%d' % IMG, 'add']
    open(os.path.join(ROOT, 'PALETAS', name + '.jppal'), 'w').write('\n'.join(txt + ['#LISTA_DE_ANIMACIONES', '']))
    for i, rgb in images.items():
        if rgb:
            png(os.path.join(ROOT, 'Content', 'Imagenes', i + '.png'), rgb)
    return {s: n for n, (s, i) in enumerate(sprites)}


# ---------------------------------------------------------------- humanoids
RIG_B = dict(t='TORZO', head='CARA', af='BRASO_ADELANTE', ab='BRAZO_ATRAS', lf='PANTORRILLA_ADELANTE',
             lb='PANTORRILLA_ATRAS', w='ARMA')
RIG_E = dict(t='PECHO', head='CABEZA', af='MANO_F', ab='MANO_B', lf='PIERNA_F', lb='PIERNA_B')
ZORD = dict(ab=.6, lb=.58, t=.5, head=.45, lf=.42, af=.4, w=.38)
# Hitpoints: IDH -> 'rig slot:fraction along its line[:diameter (30)[:degrees off the line]]'
BODY = dict(CABEZA='head:.5:28', CUELLO='t:1:16', PECHO='t:.75', TORSO_1='t:.75', PECHO2='t:.5', TORSO_2='t:.4',
            CINTURA='t:.3', CADERA='t:0', MANO_F='af:1', MANO_B='ab:1', MUSLO_F='lf:.3', MUSLO_B='lb:.3',
            RODILLA_F='lf:.5', RODILLA_B='lb:.5', PIERNA_F='lf:.65', PIERNA_B='lb:.65', TOBILLO_F='lf:.9',
            TOBILLO_B='lb:.9', PIE_F='lf:1:26', PIE_B='lb:1:26', PORTAFOLIO='af:1', PEDO='t:.3:30:-60',
            PIENA_F='lf:.5', MOSTAZA='head:2.5:16')
BILLY_HP = dict(CABEZA='head:.5:28', TORSO_1='t:.7', TORSO_2='t:.35', CADERA_1='t:0', MANO_B='ab:1',
                RODILLA_F='lf:.5', BOTA_B='lf:1:26', PUNTA_DEL_ARMA='w:1:26')
BILLY_ATK = dict(ARMA_2='w:.6:20', ARMA1='w:.25:20')  # only on attack keyframes ('!'): they sit by the body
# BILLY's sequences with the cannon out, through which a charge runs: they hold the muzzle line LINEA4
# past the weapon's tip, which ChrBILLYFLAME fades in while it charges.
CHARGE = 'QUIETO CAMINANDO CAMINANDOARMAABAJO SUBIENDOCOLINA AGACHADO SALTOQUIETO TIRARGRANADA'.split()


def human(name, left, dims, th, colours, hps, seqs, poses=POSES, atk=None):
    weapon = name == 'BILLYFLAME'
    rig = RIG_B if weapon else RIG_E
    images = {name + '_' + k: c for k, c in colours.items()}  # BILLY's face LineException names sprite cara_18
    idx = palette(name, images, [('CARA_18' if i.endswith('CARA_18') else i, i) for i in images])
    spr = {k: idx[name + ('_ARMA' if k == 'w' else '_BODY')] for k in rig}

    def kf(seq, pose, attack):
        fig = figure(poses[pose], dims, left, weapon)
        lines = [line(rig[k], *v, dims[1] if k == 'head' else th, ZORD[k], spr[k]) for k, v in fig.items()]
        if weapon and seq.startswith('AGARRADA'):  # where the grabbed enemy is held (Character.Update)
            lines.append(line('GRAB', 40, -30, 41, -30, 0, 1, .39))
        if weapon and seq in CHARGE:
            x1, y1, x2, y2, deg = fig['w']
            tip = (x2 + round(16 * math.cos(math.radians(deg))), y2 + round(16 * math.sin(math.radians(deg))))
            lines.append(line('LINEA4', x2, y2, *tip, deg, 14, .37, idx[name + '_LINEA4']))
        hp = []
        for h, spec in list(hps.items()) + (list(atk.items()) if attack else []):
            slot, frac, *rest = spec.split(':')
            rest = [float(r) for r in rest] + [30, 0][len(rest):]
            hp.append(hitpoint(h, rig[slot], fig[slot], float(frac), rest[0], -rest[1] if left else rest[1]))
        return lines, hp
    character(name, name + '.jppal', seqs, kf)


# Sequences shared by the five enemies (GORDA, CORNUDO, MOTOQUERO, PANCHO, PENDEJO).
ENEMY = dict(
    QUIETO='START:stand/6 stand2/6 stand/6 stand2/6 stand',
    CAMINANDO='START:walk1/4 walk2/4 walk1',
    CAMINANDO_ATACANDO='START:wclaw1/4 START:wclaw2/4 START:wclaw1/4 START:wclaw2/4 START:wclaw1',
    ATACANDO='GARRASDOBLE:claw1 claw2 claw1 claw2 claw1 claw2 stand stand',
    SALTO='START:crouchj SALTO:jump SUBIENDO:jump jump CALLENDO:fall CALLO:crouchj',
    GOLPEADO='CABEZA:hurt_head hurt_head2 CADERA:hurt_body hurt_body2 PECHO:hurt_chest hurt_chest2 '
             'LANZADO_ARRIBA_1:launched LANZADO_ARRIBA:launched CALLENDO:falling falling CALLO:lying/6 '
             'LEVANTARSE:getup getup2 GOLPE_AEREO:launched falling GOLPE_DESLIZANTE:slid slid slid '
             'PIERNAS:hurt_legs hurt_legs2 hurt_legs stand',
    GOLPEADO2='PARTIDA_AL_MEDIO:split REP:split2 split split2 lying lying CLAVADO_MORTAL:lying REP2:lying2 lying getup',
    GRABBED='START:grabbed grabbed2 grabbed',
    ATONTADO='START:dizzy1/4 dizzy2/4 dizzy1/4 dizzy2/4 dizzy1',
    MORIR='START:hurt_chest falling lying/6 lying',
    MORIR2='START:split split2 split lying/6 lying/6 lying',
)


def enemy(name, dims, th, rgb, hps, **extra):
    seqs = dict(ENEMY, **extra)
    if name == 'PANCHO':  # its GOLPEADO exits at the tested CADERA_1 label instead of key frame 5
        seqs['GOLPEADO'] = seqs['GOLPEADO'].replace('hurt_chest2', 'CADERA_1:hurt_chest2')
    if name == 'CORNUDO':
        seqs['MUERTE2'] = seqs.pop('MORIR2')
    human(name, True, dims, th, dict(BODY=rgb), {h: BODY[h] for h in hps.split()}, seqs)


# ---------------------------------------------------------------- shapes (projectiles, pickups, effects)
def shape(name, images, poses, hps, seqs):
    """poses: {pose: 'IDL x1 y1 x2 y2 thickness [IMAGE]; ...'}; a hitpoint 'IDH@IDL:fraction:diameter'
    is written on each keyframe whose pose has that line."""
    first = next(iter(images))
    idx = palette(name, images, [(i, i) for i in images])
    geo = {p: [l.split() for l in s.split(';')] for p, s in poses.items()}

    def kf(seq, pose, attack):
        lines, hp, by = [], [], {}
        for n, (l, x1, y1, x2, y2, t, *img) in enumerate(geo[pose]):
            x1, y1, x2, y2 = map(int, (x1, y1, x2, y2))
            by[l] = (x1, y1, x2, y2, math.degrees(math.atan2(y2 - y1, x2 - x1)))
            lines.append(line(l, *by[l], float(t), .5 - n * .01, idx[img[0] if img else first]))
        for h in hps.split():
            hid, spec = h.split('@')
            l, frac, diam = spec.split(':')
            if l in by:
                hp.append(hitpoint(hid, l, by[l], float(frac), float(diam)))
        return lines, hp
    character(name, name + '.jppal', seqs, kf)


def pieces(key, image, length, th):
    """Poses key0..key3 of a tumbling body part: one line turned about its middle, bottom at y = 0."""
    out = {}
    for n, deg in enumerate((-30, 30, 90, 150)):
        dx, dy = length / 2 * math.cos(math.radians(deg)), length / 2 * math.sin(math.radians(deg))
        out[key + str(n)] = 'LINEA1 %d %d %d %d %d %s' % (-dx, -dy - abs(dy), dx, dy - abs(dy), th, image)
    return out


def bonus(kind, rgb):
    img = 'BONUS_' + kind
    box = lambda r: 'LINEA1 -%d -%d %d -%d %d %s; LINEA2 0 -%d 0 0 6 %s' % (r, r, r, r, 2 * r, img, 2 * r, img)
    return {img: rgb}, {kind: box(12), kind + '2': box(14)}, {kind: 'START:{0}/6 {0}2/6 {0}'.format(kind)}


def main():
    for d in ('Caracteres', 'PALETAS', os.path.join('Content', 'Imagenes')):
        os.makedirs(os.path.join(ROOT, d), exist_ok=True)
    walk, cwalk = 'START:walk1/4 walk2/4 walk1/4 walk2/4 walk1', 'START:cwalk1/4 cwalk2/4 cwalk1/4 cwalk2/4 cwalk1'
    carry = 'AGARRADA_EN_BRAZOS:carry QUIETO:carry CAMINAR:carrywalk1/4 carrywalk2/4 carrywalk1/4 carrywalk2/4 carrywalk1'
    human('BILLYFLAME', False, (50, 26, 42, 55, 60), 10,
          dict(BODY=(40, 90, 220), ARMA=(150, 90, 40), CARA_18=(230, 40, 40), LINEA4=(255, 240, 120)), BILLY_HP, dict(
        QUIETOCONSOCOTROCO='START:idle/8 idle2/8 idle/8 idle2/8 ARMA_ARRIBA:up/4 idle',
        QUIETO='START:cidle/8 cidle2/8 cidle/8 cidle2/8 ARMA_ARRIVA:cup/4 cidle',
        CAMINANDO='START:cwalk1/4 cwalk2/4 cwalk1',
        CAMINANDOARMAABAJO='START:lwalk1/4 lwalk2/4 lwalk1/4 lwalk2/4 lwalk1',
        CAMINANDOCONSOCOTROCO=walk, SUBIENDOCOLINACONSOCOTROCO=walk, SUBIENDOCOLINA=cwalk,
        CORRIENDOCONSOCOTROCO='START:run1 run2 run1',
        AGACHADO='START:ccrouch/6 ccrouch2',
        AGACHADOCONSOCOTROCO='START:crouch/4 crouch2/4 crouch/4 PEGAR:lowhit! lowhit2! lowhit2! crouch crouch',
        TIRARGRANADA='START:throw0 throw1 throw1 throw2 AL_CIELO:throwup1 throwup2 shoot '
                     'TIROHACIAATRAS:throwb1 throwb2 cidle',
        TIRARGRANADACONSOCOTROCO='START:throw0 throw1 throw1 throw2',
        GOLPEPARADOCONSOCOTROCO='STARTGOLPEATRAS:backturn windup STARTGOLPEARRIVA:windup upper! upper! idle '
                                'STARTGOLPEADELANTE:strike! strike! GOLPEADELANTE:follow idle '
                                'GOLPE_DESLIZANTE:slide!/8 slide!',
        COMBOS1='START:windup/2 strike! strike! follow! follow idle strike2! kick kick idle '
                'UPPERCUT:upper! upper! upper2 upper2 jump airstrike! airstrike! fall fall '
                'DISPARO:shoot shoot shoot shoot shoot idle idle LOOP_EN_AIRE:roll roll dive! dive! dive! crouch '
                'crouch idle idle ESTOCADA_AL_PISO:stab_up stab! stab! stab! idle',
        UNIQUEKILL='START:ukwind/4 uk!/4 uk!/4 idle',
        SALTOQUIETO='START:ccrouch/2 SALTO:cjump SUBIENDO:cjump CALLO:ccrouch DISPARO_EN_AIRE:cjshoot cjshoot cjshoot',
        SALTOCONSOCOTROCO='START:crouch/2 SALTO:jump SUBIENDO:jump CALLENDO:fall FIN:crouch ROLL:roll roll roll roll '
                          'GOLPE:airstrike! airstrike! fall SALTO_CORRIENDO:crouch jump jump jump',
        AGARRADACONSOCOTROCO='START:grab!/4 grab LANZAR:throwe throwe2 ' + carry,
        AGARRADAGORDA=carry, AGARRADACITIZEN=carry + ' CLAVADO:carrydive! carrydive!',
        AGARRADACORNUDO='AGARRADA_EN_BRAZOS:carry carryjump carryjump! carrydive! crouch idle',
        GOLPEADO='hurt hurt2 hurt hurt2 idle MUERTE:hurt falling lying/6 lying/6 LANZADO_SOCOTROCO:launched '
                 'lying getup idle',
    ), BPOSES, BILLY_ATK)
    human('CITIZEN', False, (48, 24, 40, 52, 0), 9, dict(BODY=(120, 120, 120)),
          {h: BODY[h] for h in 'CABEZA CADERA CUELLO MANO_B MANO_F PIERNA_B PIERNA_F PIE_B PIE_F RODILLA_B '
                               'RODILLA_F TOBILLO_B TOBILLO_F TORSO_1 TORSO_2'.split()}, dict(
        QUIETO='START:' + 'stand/6 stand2/6 ' * 4 + 'stand/6 stand', CAMINANDO=walk,
        CAMINANDO_ATACANDO=ENEMY['CAMINANDO_ATACANDO'],
        ATACANDO='GARRAS:claw1 GARRAS1:claw2 claw1 FINGARRAS:stand',
        ATAQUEMEDIALUNA='START:kick0 kick kick kick stand stand',
        SALTO='START:crouchj SALTANDO:jump jump fall crouchj',
        GOLPEADO='CABEZA:hurt_head TORSO:hurt_chest PIERNAS:hurt_legs hurt_legs2 CADERA:hurt_body '
                 'POR_CAER:launched falling LANZADO_ARRIBA:launched launched CALLENDO:falling EN_SUELO:lying/6 '
                 'lying/6 getup getup2 DESDE_ARRIBA:hurt_head GOLPEADO_EN_AIRE:launched falling '
                 'CLAVADO_MORTAL:hurt_chest falling lying lying lying lying ESTOCADA_AL_PISO:split split2 split '
                 'split2 split split2 lying/6 lying/6 lying',
        GOLPEADO2='GOLPE_DESLIZANTE:slid slid slid', GRABBED='START:grabbed grabbed2 grabbed grabbed2',
        ATONTADO=ENEMY['ATONTADO'], MORIR=ENEMY['MORIR'], MORIR2=ENEMY['MORIR2']))
    legs = 'CABEZA CADERA MANO_B MANO_F MUSLO_B MUSLO_F PECHO PECHO2 PIERNA_B PIERNA_F PIE_B PIE_F RODILLA_B ' \
           'RODILLA_F TOBILLO_B TOBILLO_F '
    enemy('GORDA', (50, 26, 40, 48, 0), 22, (230, 120, 180), legs + 'TORSO_2 PEDO PIENA_F',
          ATAQUEPEDO='START:fart0 fart fart stand', GRABBED='START:grabbed grabbed2 grabbed PEDO:fart0 fart grabbed')
    enemy('CORNUDO', (52, 26, 44, 56, 0), 11, (150, 30, 30), legs + 'TORSO_2 CINTURA PORTAFOLIO',
          ATAQUECUERNOS='START:charge1/4 charge2/4 charge1/4 charge2/4 charge1')
    enemy('MOTOQUERO', (54, 28, 44, 56, 0), 14, (70, 70, 80), legs + 'TORSO_2 CINTURA',
          ATAQUEPATADA='START:kick0 kick kick stand')
    enemy('PANCHO', (46, 24, 40, 50, 0), 12, (220, 180, 40), legs + 'CINTURA MOSTAZA',
          ATAQUEFLIP='START:crouchj flip1 flip2 flip2 flip1')
    enemy('PENDEJO', (36, 22, 30, 40, 0), 8, (60, 170, 60), legs + 'TORSO_2 CINTURA',
          ATAQUETIRARPECERA='START:throwwind/4 throwrel throwrel stand stand stand')

    beam = lambda n, t: 'LINEA1 0 0 %d 0 %d; LINEA2 %d -%d %d %d 6' % (n, t, n, t - 1, n, t - 1)
    plus = lambda a, b, r, t: '%s 0 -%d 0 %d %d; %s -%d 0 %d 0 %d' % (a, r, r, t, b, r, r, t)
    shape('BEAM', dict(BEAM_BODY=(80, 240, 255)),
          dict(beam=beam(70, 10), beam2=beam(80, 12), burst=plus('LINEA2', 'LINEA4', 24, 16),
               burst2=plus('LINEA2', 'LINEA4', 12, 8)),
          ' '.join('HITPOINT%d@LINEA1:%s:16' % (n + 1, f) for n, f in enumerate(('1', '.66', '.33', '0'))),
          dict(BEAM2=('START:beam ' + 'beam2 beam ' * 4 + 'CHOCO:burst ' + 'burst2 burst ' * 4 + 'burst2 burst2', 2)))
    shape('FLAMA', dict(FLAMA_BODY=(255, 120, 0)), dict(f1=beam(40, 18), f2=beam(50, 22)), '',
          dict(FLAMA=('START:f1 ' + 'f2 f1 ' * 6 + 'f2', 2)))
    shape('GRANADA', dict(GRANADA_BODY=(40, 110, 40)),
          dict(g='LINEA1 -8 -8 8 -8 16; LINEA2 0 -20 0 0 4', boom1='LINEA1 -30 -30 30 -30 50; LINEA2 0 -60 0 0 50',
               boom2='LINEA1 -45 -45 45 -45 70; LINEA2 0 -90 0 0 70'), 'HITPOINT1@LINEA1:.5:16',
          dict(GRANADA='START:g g g g CHOCO:g/4 EXPLOTAR:boom1 boom2 boom2 boom1 boom1 boom1',
               CHOCOAIRE='START:boom1 boom1 boom2 boom2 boom2 boom1 boom1 boom1'))
    shape('ESTALACTITA', dict(ESTALACTITA_BODY=(200, 240, 255)),
          dict(e='LINEA1 -24 0 12 0 8; LINEA2 -24 -6 -24 6 6', e2='LINEA1 -28 0 12 0 10; LINEA2 -28 -7 -28 7 6'),
          'HITPOINT1@LINEA1:1:16', dict(QUIETO='START:e e2 e e2 e e2'))
    shape('MOSTAZA', dict(MOSTAZA_BODY=(250, 210, 0)),
          dict(m=plus('LINEA2', 'LINEA1', 10, 14), m2=plus('LINEA2', 'LINEA1', 13, 16),
               splat=plus('LINEA2', 'LINEA1', 24, 8)), 'MOSTAZA@LINEA1:.5:20', dict(CHORRO1='START:m m2 CHOCO:splat/2'))
    shape('PEDO', dict(PEDO_BODY=(130, 170, 70)),
          dict(p=plus('LINEA2', 'LINEA1', 18, 24), p2=plus('LINEA2', 'LINEA1', 22, 28)), 'PEDO@LINEA1:.5:40',
          dict(CHORRO1='START:p p2'))
    shape('PECERA', dict(PECERA_BODY=(120, 200, 240)),
          dict(bowl='LIMITE -14 -14 14 -14 28; LINEA1 0 -28 0 0 20', shards='LIMITE -24 -4 24 -4 8; LINEA1 -10 -14 10 0 6'),
          'PECERA@LIMITE:.5:24', dict(PECERA='START:bowl bowl CHOCO:shards/4 shards'))
    images, poses, seqs = {}, {}, {}
    for kind, rgb in dict(CORRIDA=(240, 240, 240), HEART=(255, 60, 120), GRANADA=(40, 130, 40), BEAM=(0, 200, 255),
                          MONEY=(255, 215, 0)).items():
        for d, b in zip((images, poses, seqs), bonus(kind, rgb)):
            d.update(b)
    shape('BONUS', images, poses, 'HITPOINT1@LINEA1:.5:30', seqs)
    shape('SANGRE', dict(SANGRE_BODY=(190, 0, 0)),
          dict(drop=plus('LINEA2', 'LINEA1', 6, 10), drop2=plus('LINEA2', 'LINEA1', 10, 14),
               spit=plus('LINEA2', 'LINEA1', 3, 6)), '',
          dict(GRANDE='START:' + 'drop drop2 ' * 4, ESCUPIDA='START:' + 'spit drop ' * 6))
    parts = dict(pieces('gp', 'GORDA_BODY', 48, 22), **pieces('gh', 'GORDA_BODY', 26, 26),
                 **pieces('ga', 'GORDA_BODY', 40, 22), **pieces('mh', 'MOTOQUERO_BODY', 28, 28),
                 **pieces('cb', 'CORNUDO_BODY', 52, 11))
    shape('PARTECUERPO', dict(GORDA_BODY=None, MOTOQUERO_BODY=None, CORNUDO_BODY=None), parts, '', dict(
        GORDA_PIERNA1='START:gp0 gp1 gp2', GORDA_PIERNA2='START:gp2 gp3 gp0', GORDA_CABEZA='START:gh0 gh1 gh2',
        GORDA_BRAZO1='START:ga0 ga1 ga2 ga3', GORDA_BRAZO2='START:ga3 ga2 ga1 ga0',
        MOTOQUERO_CABEZA='START:mh0 mh1 mh2 mh3', CORNUDO_CUERPO='START:cb0 cb1 cb2 cb3 cb3/6 cb3'))
    # ComboMonitor's energy bar: one sequence per class, frame 100 - energy crops LINEA1 over LINEA2.
    shape('ENERGYBAR', dict(ENERGYBAR_FONDO=(120, 20, 20), ENERGYBAR_BARRA=(40, 200, 60)),
          dict(bar='LINEA2 0 0 200 0 16; LINEA1 0 0 200 0 16 ENERGYBAR_BARRA'), '',
          {c: 'bar/50 bar/50 bar' for c in ('BILLYFLAME', 'CITIZEN', 'CORNUDO', 'GORDA', 'MOTOQUERO', 'PANCHO', 'PENDEJO')})


if __name__ == '__main__':
    main()
